/*
 * Xamarin.Forms view whose layout comes entirely from its XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class OpenRequisitionPricePage : ContentView
    {
        public OpenRequisitionPricePage()
        {
            // Loads the XAML; named controls exist only after this.
            InitializeComponent();
        }
    }
}
