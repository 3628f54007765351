/*
 * Code-behind for a Xamarin.Forms content page whose controls are declared in XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class AddTrackCodePage : ContentPage
  {
    public AddTrackCodePage()
    {
      // Builds the controls declared in the XAML; without this call the page shows none of them.
      InitializeComponent();
    }
  }
}
