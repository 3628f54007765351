/*
 * Xamarin.Forms page whose layout comes entirely from its XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class TimesheetDetailPage : ContentPage
    {
        public TimesheetDetailPage()
        {
            // Builds that XAML layout when the page is constructed.
            InitializeComponent();
        }
    }
}
