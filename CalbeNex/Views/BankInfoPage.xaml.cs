/*
 * Code-behind for a XAML content view whose compiled layout is built in the constructor.
 */
using CalbeNex.Controls;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankInfoPage : ContentView
    {
        public BankInfoPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
