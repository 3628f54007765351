using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterSowRequisitionsListPage : ContentPage
    {
    }
}
