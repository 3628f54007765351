/*
 * Code-behind for a Xamarin.Forms page whose layout is defined and compiled from XAML; it adds no
 * behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Models;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceInvoiceLineItemDetailPage : ContentPage
    {
        public ServiceInvoiceLineItemDetailPage()
        {
            // Builds the controls declared in the XAML, so any code that uses named elements must
            // run after this call.
            InitializeComponent();
        }
    }
}
