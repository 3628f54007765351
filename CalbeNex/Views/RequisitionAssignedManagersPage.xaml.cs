using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
	//Creates the Page to be viewed by the user.
	public partial class RequisitionAssignedManagersPage : ContentView
    {
		public RequisitionAssignedManagersPage()
		{
            // Loads the XAML list; rows and scroll paging come only from bindings.
            InitializeComponent();
        }
	}
}
