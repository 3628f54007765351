/*
 * Code-behind for a Xamarin.Forms page whose only logic is loading its compiled XAML layout when
 * constructed.
 */
using Xamarin.Forms;

using CalbeNex.Common.Enums;
using Xamarin.Essentials;
using CalbeNex.Common;
using CalbeNex.ContentViews;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterApproveServiceInvoiceListPage : ContentPage
    {
        public FilterApproveServiceInvoiceListPage()
        {
            // Named XAML elements are null until this call creates them, so any code that uses
            // them must come after it.
            InitializeComponent();
        }
    }
}
