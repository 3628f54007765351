/*
 * Code-behind for a compiled XAML page whose constructor only loads its markup.
 */
namespace CalbeNex.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewResourcePayHistoryPage : ContentPage
    {
        public ViewResourcePayHistoryPage()
        {
            // Without this call, the controls declared in the XAML are never created.
            this.InitializeComponent();
        }
    }
}
