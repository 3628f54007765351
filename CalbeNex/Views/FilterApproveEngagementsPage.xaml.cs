
/*
 * Xamarin.Forms page that hands hardware back-button presses to its view model's GoBackCommand.
 */
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterApproveEngagementsPage : ContentPage
    {
        public FilterApproveEngagementsPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as FilterApproveEngagementsPageViewModel).GoBackCommand.Execute(new object());
            // Returning true marks the press as handled, so Xamarin.Forms skips its default pop
            // and leaves navigation to the command.
            return true;
        }
    }
}
