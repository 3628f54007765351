using Xamarin.Forms;

using CalbeNex.Common.Enums;
using CalbeNex.Resources.AppResources;
using CalbeNex.Utilities.Helpers;
using CalbeNex.Utilities.Interfaces;
using Xamarin.Essentials;
using CalbeNex.Common;

namespace CalbeNex.Views
{
    public partial class FilterApproveServiceInvoiceListPage : ContentPage
    {
        public FilterApproveServiceInvoiceListPage()
        {
            // Builds the page from its XAML; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
