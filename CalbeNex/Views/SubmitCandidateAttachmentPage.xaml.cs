/*
 * Code-behind for a Xamarin.Forms page whose constructor builds the layout declared in its
 * compiled XAML.
 */
using CalbeNex.ViewModels;
using CalbeNex.Utilities.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubmitCandidateAttachmentPage : ContentPage
    {
        public SubmitCandidateAttachmentPage()
        {
            // Named XAML elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
