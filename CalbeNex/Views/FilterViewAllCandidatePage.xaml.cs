/*
 * Xamarin.Forms page whose constructor only builds the layout declared in its paired XAML file.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterViewAllCandidatePage : ContentPage
    {
        public FilterViewAllCandidatePage()
        {
            // Must run before any XAML-named element is touched, since it creates them.
            InitializeComponent();
        }
    }
}
