/*
 * Code-behind for an embeddable view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResourceDocumentInfoPage : ContentView
    {
        public ResourceDocumentInfoPage()
        {
            // Without this call the controls declared in XAML never load.
            InitializeComponent();
        }
    }
}
