/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time; the code adds no
 * behavior beyond loading it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Views;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Effects;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseEnrollmentPage : ContentPage
    {
        public BaseEnrollmentPage()
        {
            // Builds the controls declared in the paired XAML; any element fields it names stay
            // null until this call.
            InitializeComponent();
        }
    }
}
