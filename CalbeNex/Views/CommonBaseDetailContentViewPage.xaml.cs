/*
 * Backs a XAML-defined Xamarin.Forms page; its constructor only loads that markup.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class CommonBaseDetailContentViewPage : ContentPage
    {
        public CommonBaseDetailContentViewPage()
        {
            InitializeComponent();
        }
    }
}
