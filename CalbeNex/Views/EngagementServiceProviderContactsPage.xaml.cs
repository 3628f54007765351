/*
 * A Xamarin.Forms content view whose layout is built from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class EngagementServiceProviderContactsPage : ContentView
    {
        public EngagementServiceProviderContactsPage()
        {
            // Builds the XAML-defined layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
