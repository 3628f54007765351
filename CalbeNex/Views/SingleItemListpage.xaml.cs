/*
 * A Xamarin.Forms page with no logic; its constructor loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleItemListpage : ContentPage
    {
        public SingleItemListpage()
        {
            InitializeComponent();
        }
    }
}
