/*
 * Resource dictionary filled from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Styles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhoneDevices : ResourceDictionary
    {
		public PhoneDevices ()
		{
			// Loads the XAML entries; the dictionary is empty before this runs.
			InitializeComponent ();
		}
	}
}
