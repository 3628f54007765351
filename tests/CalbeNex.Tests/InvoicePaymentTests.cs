// Invoice and payment jobs (JOBS.md #33-39), each from sign-in and its left-menu entry.
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class InvoicePaymentTests
    {
        static string LastBody(string operation) =>
            TestSession.Server.Received.LastOrDefault(r => r.Operation == operation).Body ?? "";

        [Fact]
        public void ViewInvoices_ListsThemAndSavesAnEditedSupplierInvoiceNumber()
        {
            var host = TestSession.OpenMenu("viewinvoices", "supplier");
            var page = host.Show();
            Assert.Contains("INV-7001", page);
            Assert.Contains("Contoso Retail", page);
            host.Run("tap Edit");
            host.Run("type entry SUP-999");
            host.Run("tap Save");
            Assert.Contains("\"InvoiceID\":7001", LastBody("UpdateVendorInvoiceRequest"));
            Assert.Contains("\"VendorInvNum\":\"SUP-999\"", LastBody("UpdateVendorInvoiceRequest"));
        }

        [Fact]
        public void SupplierPayHistory_ListsPaymentsAndAPaymentsReferences()
        {
            var host = TestSession.OpenMenu("supplierpayhistory", "supplier");
            var page = host.Show();
            Assert.Contains("CHK-10451", page);
            host.Run("tap ViewSupPayHistPageRightArrowImageButton");
            page = host.Show();
            Assert.Contains("INV-6801", page);
            Assert.Contains("\"CheckID\":901", LastBody("GetSupplierPaymentReferencesRequest"));
        }

        [Fact]
        public void ResourcePayHistory_ListsTheResourcesPayments()
        {
            var host = TestSession.OpenMenu("resourcepayhistory", "resource");
            var page = host.Show();
            Assert.Contains("55012", page);
            Assert.Contains("2,150.00 USD", page);
        }

        [Fact]
        public void WorkOrders_ListsThemAndFilters()
        {
            var host = TestSession.OpenMenu("workorders", "msp");
            var page = host.Show();
            Assert.Contains("Project: Data Center Move | Version: 1 | Project Amendment: 0 | Status: Active | Resource: Rita Chen | Signed: Yes", page);
            host.Run("tap searchButton");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap FilterCommonSearchButton");
            Assert.Contains(TestSession.Server.Received.Skip(sent), r => r.Operation == "FilterWorkOrdersRequest" && r.Body.Contains("\"Offset\":0"));
            Assert.Contains("== ViewWorkOrderPage", host.Show());
        }

        [Fact]
        public void ApproveInvoices_ApprovesAConsolidatedInvoice()
        {
            var host = TestSession.OpenMenu("approveinvoices");
            var page = host.Show();
            Assert.Contains("CI-3301", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("CI-3301", LastBody("ApproveOrDeclineInvoiceRequest"));
        }

        [Fact]
        public void ApproveMiscDocuments_ApprovesACreditMemo()
        {
            var host = TestSession.OpenMenu("approvemiscdocs", "supplier");
            var page = host.Show();
            Assert.Contains("6601", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("6601", LastBody("ApproveOrDeclineMiscDocRequest"));
        }

        [Fact]
        public void ApproveRebates_ApprovesARebate()
        {
            var host = TestSession.OpenMenu("approverebatemiscdocs");
            var page = host.Show();
            Assert.Contains("Volume Rebate 2026", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("8801", LastBody("ApproveOrDeclineManagerRebatesRequest"));
        }

        [Fact]
        public void ApproveServiceInvoices_ListsThemAndApprovesOne()
        {
            var host = TestSession.OpenMenu("approveserviceinvoices");
            var page = host.Show();
            Assert.Contains("Engagement: Network Upgrade (7301)", page);
            Assert.Contains("MSP Invoice ID: 4402 - Final invoice", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("4401", LastBody("ApproveOrDeclineOrNMIServiceInvoiceRequest"));
        }

        [Fact]
        public void EquipmentAcknowledgment_ListsTheItemsAndOpensOne()
        {
            var host = TestSession.OpenMenu("provisioningequipmentacknowledgement", "resource");
            var page = host.Show();
            Assert.Contains("Equipment: Laptop | Model Number: LT-5540", page);
            host.Run("tap Details");
            Assert.Contains("LT-5540", host.Show());
        }
    }
}
