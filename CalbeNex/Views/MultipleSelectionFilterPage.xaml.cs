/*
 * Xamarin.Forms page whose layout and controls come entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultipleSelectionFilterPage : ContentPage
    {
        public MultipleSelectionFilterPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
