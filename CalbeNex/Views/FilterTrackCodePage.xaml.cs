/*
 * Xamarin.Forms page code-behind whose constructor only builds the page from its XAML markup.
 */
#pragma warning disable RCS1036

using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterTrackCodePage : ContentPage
    {
        public FilterTrackCodePage()
        {
            // Without this call, none of the controls declared in the XAML are created.
            InitializeComponent();
        }
    }
}
