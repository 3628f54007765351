// Stands in for Xamarin.CommunityToolkit: maps the toolkit's XAML namespace onto the stand-in's
// namespaces that the XAML uses (xct:Popup, xct:MediaElement, EventToCommandBehavior).
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]
