using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Common;
using Xamarin.Essentials;

namespace CalbeNex.Views
{
    public partial class FilterRebatePage : ContentPage
    {
        public FilterRebatePage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
