
/*
 * Code-behind for a page whose constructor just loads its XAML-defined layout.
 */
namespace CalbeNex.Views
{
    public partial class ApprovalHistoryPage
    {
        public ApprovalHistoryPage()
        {
            InitializeComponent();
        }
    }
}
