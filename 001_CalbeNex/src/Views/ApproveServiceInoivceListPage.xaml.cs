using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ApproveServiceInoivceListPage : ContentPage
    {
        public ApproveServiceInoivceListPage()
        {
            // Builds the list and popup from XAML; bindings stay empty until a BindingContext is
            // set.
            InitializeComponent();
        }
    }
}
