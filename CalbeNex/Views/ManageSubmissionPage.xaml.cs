/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageSubmissionPage : ContentPage
    {
        public ManageSubmissionPage()
        {
            // Named XAML controls stay null until this call builds the layout.
            InitializeComponent();
        }
    }
}
