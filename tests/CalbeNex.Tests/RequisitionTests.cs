// Requisition jobs (JOBS.md #15, 16, 18) from the app's start, through the host stand-in.
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class RequisitionTests
    {
        [Fact]
        public void OpenRequisitions_ListTheSuppliersRequisitions()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            var page = host.Show();

            Assert.Contains("== ViewOpenRequisitionPage", page);
            Assert.Contains("Requisition ID: 1201 | Requisition: Senior Java Developer", page);
            Assert.Contains("Requisition ID: 1202 | Requisition: Business Analyst", page);
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "FilterOpenRequisitionsRequest" && r.Body.Contains("\"ContactID\":5210"));
        }

        [Fact]
        public void ManageSubmissions_ListTheRequisitionsWithTheirSubmits()
        {
            var page = TestSession.OpenMenu("submissionsapproval").Show();

            Assert.Contains("== ManageSubmissionPage", page);
            Assert.Contains("Network Engineer", page);
            Assert.Contains("QA Analyst", page);
            Assert.Contains("Submits: 3", page);
        }

        [Fact]
        public void ApproveSARequisitions_ListTheRequisitionsToDecide()
        {
            var page = TestSession.OpenMenu("saapprovallist").Show();

            Assert.Contains("== ApproveSARequisitionListPage", page);
            Assert.Contains("Network Engineer | Business Unit:  | IT North", page);
            Assert.Contains("Max Bill Rate:  | 70.00", page);
        }
    }
}
