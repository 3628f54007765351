using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Style {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhoneDevices : ResourceDictionary {
	}
}
