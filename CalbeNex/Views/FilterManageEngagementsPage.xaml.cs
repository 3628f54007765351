/*
 * Code-behind for a XAML page compiled at build time, adding no behavior beyond loading its
 * markup.
 */
using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterManageEngagementsPage : ContentPage
    {
        public FilterManageEngagementsPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before any of them
            // are used.
            InitializeComponent();
        }
    }
}
