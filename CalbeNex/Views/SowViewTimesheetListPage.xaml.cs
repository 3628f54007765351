/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using CalbeNex.ViewModels;
using CalbeNex.Utilities;

using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class SowViewTimesheetListPage : Xamarin.Forms.ContentPage
    {
        public SowViewTimesheetListPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
