using CalbeNex.Controls;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaxInfoPage : ContentView
    {
        /// <summary>
        /// Code-behind only loads XAML; bindings come from the inherited BindingContext.
        /// </summary>
        public TaxInfoPage()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            // Required before any named XAML element or binding is usable.
            InitializeComponent();
        }
    }
}
