/*
 * Page whose whole layout comes from its XAML, compiled at build time; the code-behind adds no
 * behavior.
 */
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAttachmentPage : ContentPage
    {
        public AddAttachmentPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
