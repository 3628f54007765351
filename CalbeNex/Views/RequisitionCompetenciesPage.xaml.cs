/*
 * Code-behind for a XAML-compiled ContentView that only loads its markup.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionCompetenciesPage : ContentView
    {
        public RequisitionCompetenciesPage()
        {
            // Builds the view from its compiled XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
