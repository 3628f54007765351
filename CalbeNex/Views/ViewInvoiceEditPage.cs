/*
 * Xamarin.Forms content page whose constructor only builds its user interface through the partial
 * class's generated initializer.
 */
namespace CalbeNex.Views
{
    using CalbeNex.Controls;
    using CalbeNex.ContentViews;
    using CalbeNex.Models;
    using CalbeNex.Utilities.Extensions;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class ViewInvoiceEditPage : global::Xamarin.Forms.ContentPage
    {
        
        public ViewInvoiceEditPage()
        {
            // Named elements from the page's markup exist only after this call, so any later
            // constructor code using them must follow it.
            this.InitializeComponent();
        }
    }
}
