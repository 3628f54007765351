/*
 * Code-behind for a compiled XAML content view whose constructor only loads its markup.
 */
using CalbeNex.CoreServices;
using CalbeNex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MilestoneLineItemListPage : ContentView
    {
        public MilestoneLineItemListPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
