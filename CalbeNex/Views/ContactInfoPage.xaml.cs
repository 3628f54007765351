/*
 * Code-behind for an embeddable Xamarin.Forms ContentView whose controls come from its paired
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class ContactInfoPage : ContentView
    {
        public ContactInfoPage()
        {
            InitializeComponent();
        }
    }

}
