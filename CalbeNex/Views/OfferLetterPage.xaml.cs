/*
 * A Xamarin.Forms content view whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class OfferLetterPage : ContentView
    {
        public OfferLetterPage()
        {
            InitializeComponent();
        }
    }
}
