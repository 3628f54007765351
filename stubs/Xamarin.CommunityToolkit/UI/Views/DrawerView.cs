// Stands in for a toolkit view named DrawerView by ViewOpenRequisitionSubmissionsListPage, which only
// holds a reference to it; no member of it is called.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class DrawerView : ContentView
    {
    }
}
