using CalbeNex.ContentViews;
using CalbeNex.Controls.Projects;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewProjectPage : ContentPage
    {
        public ViewProjectPage()
        {
            // Builds the compiled XAML tree; this constructor sets no BindingContext for its
            // bindings.
            InitializeComponent();
        }
    }
}
