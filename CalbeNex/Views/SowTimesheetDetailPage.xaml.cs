/*
 * Xamarin.Forms page code-behind whose constructor only builds the layout declared in its XAML.
 */
using CalbeNex.ViewModels;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class SowTimesheetDetailPage : ContentPage
    {
        public SowTimesheetDetailPage()
        {
            InitializeComponent();
        }
    }
}
