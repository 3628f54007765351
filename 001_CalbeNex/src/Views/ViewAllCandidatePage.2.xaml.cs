using CalbeNex.ViewModels.ViewOpenRequisition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class ViewAllCandidatePage : ContentPage
    {
        public ViewAllCandidatePage()
        {
            // Builds the XAML tree; listpage stays null until this runs.
            InitializeComponent();
        }
    }
}
