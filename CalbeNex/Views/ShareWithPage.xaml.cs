/*
 * Code-behind for a compiled XAML page that has no logic beyond building its layout.
 */
using CalbeNex.CoreServices;
using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ShareWithPage : ContentPage
    {
        public ShareWithPage()
        {
            // Builds the controls declared in XAML, which must happen before any code uses them.
            InitializeComponent();
        }
    }
}
