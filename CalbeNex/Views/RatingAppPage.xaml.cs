/*
 * Loads the view's layout, binds it to a new RatingAppPageViewModel and adjusts the logo margin
 * per device.
 */
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingAppPage : ContentView
    {
        public RatingAppPage()
        {
            InitializeComponent();

            this.BindingContext = new RatingAppPageViewModel();

            // Phones get a 100-unit top margin and every other idiom gets none; all keep 10 below.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 100, 0, 10) : new Thickness(0, 0, 0, 10);
        }
    }
}
