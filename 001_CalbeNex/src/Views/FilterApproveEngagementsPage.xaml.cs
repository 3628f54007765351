using CalbeNex.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterApproveEngagementsPage : ContentPage
    {
        public FilterApproveEngagementsPage()
        {
            // Loads the XAML; ActivityIndicator stays null until this call returns.
            InitializeComponent();
        }
    }
}
