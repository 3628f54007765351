/*
 * Code-behind for a XAML page compiled at build time; it only loads its markup.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ExpenseDetailPage : ContentPage
    {
        public ExpenseDetailPage()
        {
            // Named XAML elements stay null until this call builds the page.
            InitializeComponent();
        }
    }
}
