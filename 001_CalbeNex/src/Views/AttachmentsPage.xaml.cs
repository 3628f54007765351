using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsPage : ContentView
    {
        /// <summary>
        /// A ContentView despite its name, so it is embedded inside other pages.
        /// </summary>
        public AttachmentsPage()
        {
            InitializeComponent();
        }
    }
}
