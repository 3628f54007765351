/*
 * Code-behind for a Xamarin.Forms page with no logic beyond its constructor.
 */
using CalbeNex.Models;
using CalbeNex.ViewModels;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ApproveSARequisitionListPage : ContentPage
    {
        public ApproveSARequisitionListPage()
        {
            // Builds the page's content from its XAML markup.
            InitializeComponent();
        }
    }

}
