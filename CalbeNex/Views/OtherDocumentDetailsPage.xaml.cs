/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherDocumentDetailsPage : ContentPage
    {
        public OtherDocumentDetailsPage()
        {
            // Builds the XAML-declared elements, which must happen before any of them is used.
            InitializeComponent();
        }
    }
}
