/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds the XAML-declared layout,
 * with no other logic.
 */
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ApproveTimesheetPage : ContentPage
    {
        public ApproveTimesheetPage ()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent ();
        }
    }
}
