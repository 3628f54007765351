/*
 * A Xamarin.Forms page whose content is defined entirely in its compiled XAML markup.
 */
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint;
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Models;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddProxyApproverPage : ContentPage
    {
        public AddProxyApproverPage()
        {
            // Named XAML elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
