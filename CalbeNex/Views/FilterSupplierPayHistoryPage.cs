/*
 * A Xamarin.Forms page whose content is defined in compiled XAML.
 */
namespace CalbeNex.Views {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FilterSupplierPayHistoryPage : global::Xamarin.Forms.ContentPage {
        public FilterSupplierPayHistoryPage() {
            // Builds the XAML-declared controls, so this must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
