/*
 * Xamarin.Forms page whose constructor only builds the layout from its build-time-compiled XAML,
 * adding no other logic.
 */
using CalbeNex.CoreServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewTimesheetPage : ContentPage
    {
        public ViewTimesheetPage()
        {
            InitializeComponent();
        }
    }
}
