/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterManageSubmissionPage : ContentPage
    {
        public FilterManageSubmissionPage()
        {
            // Builds the XAML-declared layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
