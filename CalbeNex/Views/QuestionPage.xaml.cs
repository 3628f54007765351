/*
 * Code-behind for a XAML-defined ContentView whose constructor only loads the markup at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuestionPage : ContentView
    {
        public QuestionPage()
        {
            // Builds the XAML-declared content, so must run before named elements are used.
            InitializeComponent();
        }
    }
}
