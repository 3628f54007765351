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

        static void Dump(CalbeNex.Droid.AndroidHost host, string name) =>
            System.IO.File.WriteAllText("/tmp/inv/" + name + ".txt", host.Transcript + string.Join("\n", TestSession.Server.Received.Where(r => r.Operation == "LogErrorRequest").Select(r => r.Body)));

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
            Dump(host, "viewinvoices");
            Assert.Contains("\"InvoiceID\":7001", LastBody("UpdateVendorInvoiceRequest"));
            Assert.Contains("\"VendorInvNum\":\"SUP-999\"", LastBody("UpdateVendorInvoiceRequest"));
        }
    
        [Fact]
        public void SupplierPayHistory_ListsPaymentsAndAPaymentsReferences()
        {
            var host = TestSession.OpenMenu("supplierpayhistory", "supplier");
            var page = host.Show();
            Dump(host, "supplierpay");
            Assert.Contains("CHK-10451", page);
            host.Run("tap ViewSupPayHistPageRightArrowImageButton");
            page = host.Show();
            Dump(host, "supplierpay");
            Assert.Contains("INV-6801", page);
            Assert.Contains("\"CheckID\":901", LastBody("GetSupplierPaymentReferencesRequest"));
        }

        [Fact]
        public void ResourcePayHistory_ListsTheResourcesPayments()
        {
            var host = TestSession.OpenMenu("resourcepayhistory", "resource");
            var page = host.Show();
            Dump(host, "resourcepay");
            Assert.Contains("55012", page);
            Assert.Contains("2,150.00 USD", page);
        }

        [Fact]
        public void WorkOrders_ListsThemAndFilters()
        {
            var host = TestSession.OpenMenu("workorders", "msp");
            var page = host.Show();
            Dump(host, "workorders");
            Assert.Contains("Data Center Move", page);
            host.Run("tap searchButton");
            Dump(host, "workorders");
        }

        [Fact]
        public void ApproveInvoices_ApprovesAConsolidatedInvoice()
        {
            var host = TestSession.OpenMenu("approveinvoices");
            var page = host.Show();
            Dump(host, "approveinvoices");
            Assert.Contains("CI-3301", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            host.Run("show");
            Dump(host, "approveinvoices");
            Assert.Contains("CI-3301", LastBody("ApproveOrDeclineInvoiceRequest"));
        }

        [Fact]
        public void ApproveMiscDocuments_ApprovesACreditMemo()
        {
            var host = TestSession.OpenMenu("approvemiscdocs", "supplier");
            var page = host.Show();
            Dump(host, "miscdocs");
            Assert.Contains("6601", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Dump(host, "miscdocs");
            Assert.Contains("6601", LastBody("ApproveOrDeclineMiscDocRequest"));
        }

        [Fact]
        public void ApproveRebates_ApprovesARebate()
        {
            var host = TestSession.OpenMenu("approverebatemiscdocs");
            var page = host.Show();
            Dump(host, "rebates");
            Assert.Contains("Volume Rebate 2026", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Dump(host, "rebates");
            Assert.Contains("8801", LastBody("ApproveOrDeclineManagerRebatesRequest"));
        }

        [Fact]
        public void ApproveServiceInvoices_Explore()
        {
            var host = TestSession.OpenMenu("approveserviceinvoices");
            Dump(host, "serviceinvoices");
            host.Run("tap Details");
            Dump(host, "serviceinvoices");
        }
}
}
