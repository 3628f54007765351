/*
 * Xamarin.Forms page code-behind whose only logic is loading its XAML-declared layout.
 */
using CalbeNex.ViewModels;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
    public partial class FilterViewExpensePage : ContentPage
    {
        public FilterViewExpensePage()
        {
            // Builds the XAML controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
