// Project and adjustment jobs from the left menu, through the host stand-in.
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class ProjectTests
    {
        static (string Operation, string Body) Sent(int from, string operation) =>
            TestSession.Server.Received.Skip(from).Last(r => r.Operation == operation);

        [Fact]
        public void ViewProjects_ListsTheDataAndOpensAProjectsDetail()
        {
            var host = TestSession.OpenMenu("viewprojects");
            var list = host.Show();
            Assert.Contains("== ViewProjectPage", list);
            Assert.Contains("Version: 1 | Project: Data Migration | Resource: Dana Reyes | Division: North Division | Status: Active", list);
            Assert.Contains("Project: Payroll Upgrade", list);

            int sent = TestSession.Server.Received.Count;
            var detail = host.Run("tap ViewProjectPageRightArrowImageButton");
            Assert.Contains("\"ProjectID\":301", Sent(sent, "GetProjectHeaderInfoRequest").Body);
            Assert.Contains("_valueLabel: PO-4411", detail);
            Assert.Contains("dataLabel: Alice Walker", detail);
        }

        [Fact]
        public void ApproveProjects_ApprovesOneAndDeclinesOneWithAReason()
        {
            var host = TestSession.OpenMenu("approveprojects");
            Assert.Contains("Version: 3 | Project: Cloud Cost Review | Resource Code: R-101", host.Show());
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap ApproveApplyDecisionButton");
            var approve = Sent(sent, "ProjectApprovalRequest").Body;
            Assert.Contains("\"ActionID\":3", approve);
            Assert.Contains("\"ProjectID\":311", approve);

            host.Run("tap ApprovalPopupFooterDeclineButton");
            host.Run("tap Decline Reason");
            host.Run("tap Scope unclear");
            host.Run("type editor Needs a clearer scope");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            var decline = Sent(sent, "ProjectApprovalRequest").Body;
            Assert.Contains("\"ActionID\":4", decline);
            Assert.Contains("\"ProjectID\":312,\"ProjectVersion\":\"3\",\"ProjectName\":\"Cloud Cost Review\",\"ApprovalStepID\":802,\"RejectionReasonID\":22,\"Note\":\"Needs a clearer scope\"", decline);
        }

        [Fact]
        public void ApproveAdjustments_ApprovesOneAndDeclinesOneWithAComment()
        {
            var host = TestSession.OpenMenu("approveadjustments");
            Assert.Contains("ID: 6002 | Type: Expense Credit | Original Document: Expense Report (5001)", host.Show());
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("{\"ApprovalStepID\":701,\"ActionID\":3", Sent(sent, "ApproveOrDeclineAdjustmentRequest").Body);

            host.Run("tap ApprovalPopupFooterDeclineButton");
            host.Run("type editor Duplicate of credit 5990");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            Assert.Contains("{\"ApprovalStepID\":702,\"ActionID\":4,\"DeclineReason\":\"Duplicate of credit 5990\",\"AdjustmentID\":6002", Sent(sent, "ApproveOrDeclineAdjustmentRequest").Body);
        }
    }
}
