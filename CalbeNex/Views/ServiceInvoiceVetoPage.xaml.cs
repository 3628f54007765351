/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time; its
 * constructor only loads the layout defined in that XAML.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;

using CalbeNex.Models;
using CalbeNex.CoreServices;
using CalbeNex.ViewModels;

using CalbeNex.Controls;
using System.Runtime.CompilerServices;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceInvoiceVetoPage : ContentPage
    {
        public ServiceInvoiceVetoPage()
        {
            // InitializeComponent is generated from the page's XAML and builds its controls, so
            // any named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
