using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DocuSign.eSign.Model;
using CalbeNex.CoreServices;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementAttachmentsPage : ContentView
    {
        public EngagementAttachmentsPage()
        {
            // Builds the XAML-declared children; any named elements in this view stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
