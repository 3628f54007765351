/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOpenRequisitionPage : ContentPage
    {
        public ViewOpenRequisitionPage()
        {
            // Builds the XAML-declared controls, so it must run before named elements are used.
            InitializeComponent();
        }
    }
}
