/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML.
 */
namespace CalbeNex.Views
{
    using Xamarin.Forms;

    public partial class SOWRequisitionServiceProvidersPage : Xamarin.Forms.ContentView
    {
        public SOWRequisitionServiceProvidersPage()
        {
            // Builds the controls declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
