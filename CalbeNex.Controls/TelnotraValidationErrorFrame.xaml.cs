/*
 * Code-behind for a XAML-defined content view that adds no behavior beyond loading its markup.
 */
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelnotraValidationErrorFrame : ContentView
    {
        public TelnotraValidationErrorFrame()
        {
            // Builds the elements declared in the XAML, so this call must come first in the
            // constructor.
            InitializeComponent();
        }
    }
}
