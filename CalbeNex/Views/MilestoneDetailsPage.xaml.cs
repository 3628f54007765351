/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MilestoneDetailsPage : ContentPage
    {
        public MilestoneDetailsPage()
        {
            // Builds the XAML-declared controls; named elements exist only after this.
            InitializeComponent();
        }
    }
}
