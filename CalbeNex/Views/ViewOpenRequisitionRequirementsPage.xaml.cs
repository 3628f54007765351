/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ViewOpenRequisitionRequirementsPage : ContentView
    {
        public ViewOpenRequisitionRequirementsPage()
        {
            // Builds the XAML-declared controls, so run it before touching them.
            InitializeComponent();
        }
    }
}
