using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterViewInvoiceListPage : ContentPage
    {
        /// <summary>
        /// No BindingContext is set here; bindings resolve to FilterViewInvoiceListPageVM on a
        /// context assigned elsewhere.
        /// </summary>
        public FilterViewInvoiceListPage()
        {
            // Must run before any named element such as ActivityIndicator is used.
            InitializeComponent();
        }
    }
}
