/*
 * Code-behind for a reusable XAML view; it derives from ContentView, not Page.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ExpenseNotesPage : ContentView
    {
        public ExpenseNotesPage()
        {
            // Builds the controls declared in the XAML; without it the view is empty.
            InitializeComponent();
        }
    }
}
