/*
 * Code-behind for a reusable ContentView whose constructor only builds its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeNex.Controls;


namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SowTotalHoursPage: ContentView
    {
        public SowTotalHoursPage()
        {
            

            // Builds the child elements from XAML; x:Name fields stay null until this runs.
            InitializeComponent();
        }
    }
}
