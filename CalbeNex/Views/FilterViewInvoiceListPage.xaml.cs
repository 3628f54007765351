using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.ViewModels;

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
            // Builds the XAML-declared view; named elements stay null until it runs.
            // Must run before any named element such as ActivityIndicator is used.
            InitializeComponent();
        }
    }
}
