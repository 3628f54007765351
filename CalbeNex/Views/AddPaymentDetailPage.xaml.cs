/*
 * Xamarin.Forms page code-behind whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class AddPaymentDetailPage : ContentPage
    {
        public AddPaymentDetailPage()
        {
            InitializeComponent();
        }
    }
}
