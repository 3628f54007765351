/*
 * Code-behind for a XAML content page that only loads its markup.
 */
using CalbeNex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApproveSOWRequisitionListPage : ContentPage
    {
        public ApproveSOWRequisitionListPage()
        {
            // Builds the page's controls from its paired XAML file.
            InitializeComponent();
        }
    }
}
