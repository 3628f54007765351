/*
 * Backs a Xamarin.Forms page whose layout comes entirely from its XAML markup.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class BusinessUnitListPage : ContentPage
    {
        public BusinessUnitListPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
