#pragma warning disable RCS1036

using CalbeNex.Controls;
using CalbeNex.Localization;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ViewModels.TrackCode;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterTrackCodePage : ContentPage
    {
        public FilterTrackCodePage()
        {
            // Loads the XAML layout; bindings resolve only once BindingContext is assigned.
            InitializeComponent();
        }
    }
}
