using CalbeNex.Controls;

namespace CalbeNex.Views;

/// <summary>
/// Page where employees can view and approve expense reports.
/// Shows report details and provides a decision button for approvals.
/// </summary>
public partial class ApproveExpensePage
{
    /// <summary>
    /// Initializes a new instance of the ApproveExpensePage class.
    /// </summary>
    public ApproveExpensePage()
    {
        // Builds the page from its XAML, including the row template whose buttons bind to the
        // page's view model commands.
        InitializeComponent();
    }
}
