/*
 * Xamarin.Forms content view whose layout is defined in its paired XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class RequisitionAttachmentsPage : ContentView
    {
        public RequisitionAttachmentsPage()
        {
            // Builds the XAML-declared controls; named elements are unusable before this runs.
            InitializeComponent();
        }
    }
}
