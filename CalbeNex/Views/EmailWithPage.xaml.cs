/*
 * A Xamarin.Forms page whose constructor only builds the layout declared in its XAML.
 */
using CalbeNex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    public partial class EmailWithPage : ContentPage
    {
        public EmailWithPage()
        {
            InitializeComponent();
        }
    }
}
