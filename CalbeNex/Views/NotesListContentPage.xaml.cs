/*
 * Code-behind for a reusable XAML view whose constructor just loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesListContentPage : ContentView
    {
        public NotesListContentPage()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent ();
        }
    }
}
