/*
 * Code-behind for a XAML page compiled at build time; it only loads that markup.
 */
using CalbeNex.ContentViews;
using CalbeNex.Models;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesListPage : ContentPage
    {
        public NotesListPage()
        {
            // Creates the XAML-declared controls; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
