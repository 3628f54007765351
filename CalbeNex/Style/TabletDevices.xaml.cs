/*
 * Code-behind for a compiled XAML resource dictionary, filled when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabletDevices : ResourceDictionary
    {
        public TabletDevices()
        {
            // Loads the XAML-defined resources into this dictionary.
            InitializeComponent();
        }
    }
}
