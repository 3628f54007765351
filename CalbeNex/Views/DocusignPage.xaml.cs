/*
 * Code-behind for a page built wholly from XAML, compiled ahead of time by the attribute.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocusignPage : ContentPage
    {
        public DocusignPage()
        {
            // Loads the markup-defined layout into this page instance.
            InitializeComponent();
        }
    }
}
