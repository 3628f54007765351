using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvisionAcknowledgmentListPage : ContentPage
    {
        public ProvisionAcknowledgmentListPage()
        {
            // Builds the XAML-declared CollectionView; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
