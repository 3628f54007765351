// Stands in for Xamarin.CommunityToolkit.Markup's Grid helpers: Row(n) and Column(n) place a view
// in a grid cell and return the view.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Markup
{
    public static class GridExtensions
    {
        public static TBindable Row<TBindable>(this TBindable bindable, int row) where TBindable : BindableObject
        {
            Grid.SetRow(bindable, row);
            return bindable;
        }

        public static TBindable Column<TBindable>(this TBindable bindable, int column) where TBindable : BindableObject
        {
            Grid.SetColumn(bindable, column);
            return bindable;
        }
    }
}
