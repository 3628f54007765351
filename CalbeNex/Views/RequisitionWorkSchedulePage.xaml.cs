/*
 * Xamarin.Forms view whose content is defined entirely in its paired XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class RequisitionWorkSchedulePage : ContentView
    {
        public RequisitionWorkSchedulePage()
        {
            // Builds the XAML content, so named elements exist only after this.
            InitializeComponent();            
        }
    }
}
