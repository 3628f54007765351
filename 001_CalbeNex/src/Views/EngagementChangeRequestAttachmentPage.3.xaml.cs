using CalbeNex.Controls;
using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/Engagement/MoreInfo/EngagementChangeRequestAttachmentPage.xaml")]
    public partial class EngagementChangeRequestAttachmentPage : ContentView
	{
        private ContentView EngAttachmentsListPage;

        private void __InitComponentRuntime()
        {
            // Builds this view's children from its XAML layout at runtime.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml((global::Xamarin.Forms.ContentView)this, typeof(global::CalbeNex.Views.EngagementChangeRequestAttachmentPage));
            
            // Must run after LoadFromXaml, since the name lookup only finds elements once the
            // layout has been loaded; before that the field stays null.
            EngAttachmentsListPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>((global::Xamarin.Forms.Element)this, "EngAttachmentsListPage");
        }
	}
}
