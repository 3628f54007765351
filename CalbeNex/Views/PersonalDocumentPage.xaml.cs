/*
 * Code-behind for a compiled XAML view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalDocumentPage : ContentView
    {
        public PersonalDocumentPage()
        {
            // Without this call, the controls declared in XAML are never created.
            InitializeComponent();
        }
    }
}
