using Xamarin.Forms;
using CalbeNex.Controls;

namespace CalbeNex.Views
{
    public partial class FilterViewOpenRequisitionPage : ContentPage
    {
        public FilterViewOpenRequisitionPage()
        {
            // Builds the XAML tree; the ActivityIndicator field stays null until this runs.
            InitializeComponent();
        }
    }
}
