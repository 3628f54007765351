/*
 * Code-behind for a XAML content page that only loads its markup and adds no behavior of its own.
 */
namespace CalbeNex.Views
{
    using Matcha.BackgroundService;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using CalbeNex.Common;
    using CalbeNex.CoreServices;
    using CalbeNex.Models;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterSOWRequisitionPage : ContentPage
    {
        public FilterSOWRequisitionPage()
        {
            // Builds the XAML-declared controls, which must happen before any named element is
            // touched.
            InitializeComponent();
        }
    }
}
