/*
 * A reusable Xamarin.Forms view whose layout comes entirely from its XAML markup, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

    namespace CalbeNex.Views
    {
        [XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class EngagementSpendSummaryPage : ContentView
        {
            public EngagementSpendSummaryPage()
            {
                // Builds the XAML-declared elements, so named elements are null until this call
                // runs.
                InitializeComponent();
            }        
        }
    }
