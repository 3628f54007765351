/*
 * Code-behind whose constructor only builds the page's XAML-defined UI.
 */
namespace CalbeNex.Views
{
    public partial class SowTimesheetLineItemPage
    {
        public SowTimesheetLineItemPage()
        {
            InitializeComponent();
        }
    }
}
