// Expense jobs from the left menu, through the host stand-in (data: FilterExpenses*.json, GetExpenseDetailsRequest.json).
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class ExpenseTests
    {
        static (string Operation, string Body) Sent(int from, string operation) =>
            TestSession.Server.Received.Skip(from).Last(r => r.Operation == operation);

        [Fact]
        public void ViewExpenses_ListsTheDataAndOpensADetailWithItsLines()
        {
            var host = TestSession.OpenMenu("viewexpense");
            var list = host.Show();
            Assert.Contains("== ViewExpensePage", list);
            Assert.Contains("Resource: Dana Reyes | Submit Date: 12/03/2026 | Division: Acme Corp | Project: Data Migration | Description: Client visit Boston | Status: Submitted | Pay Amount: 845.20", list);
            Assert.Contains("Description: Training materials", list);

            int sent = TestSession.Server.Received.Count;
            var detail = host.Run("tap ViewTimesheetPageRightArrowImageButton");
            Assert.Contains("\"ExpenseReportID\":5001", Sent(sent, "GetExpenseDetailsRequest").Body);
            Assert.Contains("dataLabel: Client visit Boston", detail);
            host.Run("tap Entries");
            var lines = host.Show();
            Assert.Contains("Business Purpose: Workshop travel", lines);
            Assert.Contains("Amount: 233.20", lines);

            host.Run("back");
            host.Run("tap searchButton");
            host.Run("type FilterExpenseProjectNameEntry Payroll");
            sent = TestSession.Server.Received.Count;
            host.Run("tap Search");
            Assert.Contains("\"ProjectName\":\"Payroll\"", Sent(sent, "FilterExpensesForSearchRequest").Body);
        }

        [Fact]
        public void ApproveExpenses_ApprovesOneAndDeclinesOneWithAComment_AnEmptyCommentIsRefused()
        {
            var host = TestSession.OpenMenu("approveexpense");
            Assert.Contains("ID: 5102 | Description: Conference fee", host.Show());
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("{\"ApprovalStepID\":901,\"ExpRptID\":5101,\"ActionID\":3", Sent(sent, "ApproveDeclineExpenseRequest").Body);

            host.Run("tap ApprovalPopupFooterDeclineButton");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            Assert.Contains("ValidationErrorLabel: Required Fields Validation", host.Show());
            Assert.DoesNotContain(TestSession.Server.Received.Skip(sent), r => r.Operation == "ApproveDeclineExpenseRequest");

            host.Run("type editor Receipts missing");
            host.Run("tap footerButtonDecline");
            Assert.Contains("{\"ApprovalStepID\":902,\"ExpRptID\":5102,\"ActionID\":4,\"DeclineReason\":\"Receipts missing\"", Sent(sent, "ApproveDeclineExpenseRequest").Body);
        }
    }
}
