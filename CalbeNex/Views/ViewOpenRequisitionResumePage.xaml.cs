
/*
 * Code-behind for a XAML content view whose constructor only loads its declared markup.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ViewOpenRequisitionResumePage : ContentView
    {
        public ViewOpenRequisitionResumePage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
