/*
 * Xamarin.Forms ContentView whose construction only runs InitializeComponent to build its
 * contents.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class RequisitionStepPage : ContentView
    {
        public RequisitionStepPage()
        {
            InitializeComponent();
        }
    }
}
