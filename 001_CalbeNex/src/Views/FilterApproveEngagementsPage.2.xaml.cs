using CalbeNex.ViewModels;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterApproveEngagementsPage : ContentPage
    {
        public FilterApproveEngagementsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's GoBackCommand alone
        /// handles navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as FilterApproveEngagementsPageViewModel).GoBackCommand.Execute(new object());
            return true;
        }
    }
}
