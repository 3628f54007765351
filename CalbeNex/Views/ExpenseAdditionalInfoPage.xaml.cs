/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ExpenseAdditionalInfoPage : ContentView
    {
        public ExpenseAdditionalInfoPage()
        {
            // Loads the XAML-defined content.
            InitializeComponent();
        }
    }
}
