/*
 * A Xamarin.Forms content view whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class PaymentInformationPage : ContentView
    {
        public PaymentInformationPage()
        {
            InitializeComponent();
        }
    }
}
