/*
 * Xamarin.Forms content view whose layout comes from its XAML markup.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class RequisitionRequirementsPage : ContentView
    {
        public RequisitionRequirementsPage()
        {
            // Builds the XAML-declared controls before anything uses them.
            InitializeComponent();
        }
    }
}
