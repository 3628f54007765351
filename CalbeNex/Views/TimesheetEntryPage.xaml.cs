/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class TimesheetEntryPage : ContentPage
    {
        public TimesheetEntryPage()
        {
            InitializeComponent();
        }
    }
}
