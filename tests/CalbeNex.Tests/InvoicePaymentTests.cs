// Invoice and payment jobs, each from sign-in and its left-menu entry.
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class InvoicePaymentTests
    {
        [Fact]
        public void ViewInvoices_ListsThemAndSavesAnEditedSupplierInvoiceNumber()
        {
            // The supplier user signs in with data/loginrequest.supplier.json.
            var host = TestSession.OpenMenu("viewinvoices", "supplier");
            var page = host.Show();
            Assert.Contains("INV-7001", page);
            Assert.Contains("Contoso Retail", page);
            host.Run("tap Edit");
            // Edit opens the invoice, which shows the amount with its currency and the payment
            // status.
            Assert.Contains("4,320.00 USD", host.Show());
            Assert.Contains("Unpaid", host.Show());
            host.Run("type entry SUP-999");
            host.Run("tap Save");
            // LastBody takes the latest request of that operation since the server started, with
            // no mark, so it finds this save because nothing after it sent another.
            Assert.Contains("\"InvoiceID\":7001", LastBody("UpdateVendorInvoiceRequest"));
            Assert.Contains("\"VendorInvNum\":\"SUP-999\"", LastBody("UpdateVendorInvoiceRequest"));
            // After the save, the invoice shows the new supplier invoice number.
            Assert.Contains("Supplier Invoice: SUP-999", host.Show());
        }

        [Fact]
        public void SupplierPayHistory_ListsPaymentsAndAPaymentsReferences()
        {
            var host = TestSession.OpenMenu("supplierpayhistory", "supplier");
            var page = host.Show();
            Assert.Contains("CHK-10451", page);
            // The arrow opens the first payment's references; the request names that payment by
            // CheckID.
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
            // The list shows the pay statement number and the amount formatted with its currency.
            Assert.Contains("55012", page);
            Assert.Contains("2,150.00 USD", page);
            host.Run("tap ViewResPayHistPageRightArrowImageButton");
            Assert.Contains("Label: Pay Statement", host.Show());
            // back returns from the pay statement to the list before the filter is opened.
            host.Run("back");
            host.Run("tap searchButton");
            host.Run("type ResourcePayHistoryFilterMinWageEntry 1800");
            host.Run("type ResourcePayHistoryFilterMaxPayTotalEntry 2500");
            host.Run("tap FilterCommonSearchButton");
            // Both filter bounds are sent as the strings typed, not as numbers.
            Assert.Contains("\"MinWage\":\"1800\"", LastBody("FilterPayHistoriesRequest"));
            Assert.Contains("\"MaxPayTotal\":\"2500\"", LastBody("FilterPayHistoriesRequest"));
        }

        [Fact]
        public void WorkOrders_ListsThemAndFilters()
        {
            // The msp user signs in with data/loginrequest.msp.json.
            var host = TestSession.OpenMenu("workorders", "msp");
            var page = host.Show();
            Assert.Contains("Project: Data Center Move | Version: 1 | Project Amendment: 0 | Status: Active | Resource: Rita Chen | Signed: Yes", page);
            host.Run("tap searchButton");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap FilterCommonSearchButton");
            // Any filter request after the mark passes if it starts at offset 0, since a new
            // search begins at the first page.
            Assert.Contains(TestSession.Server.Received.Skip(sent), r => r.Operation == "FilterWorkOrdersRequest" && r.Body.Contains("\"Offset\":0"));
            // The page header shows the list is still on screen after the search.
            Assert.Contains("== ViewWorkOrderPage", host.Show());
        }

        [Fact]
        public void WorkOrders_SignOnACompletedEnvelopeDownloadsTheDocument()
        {
            var host = TestSession.OpenMenu("workorders", "msp");
            int sent = TestSession.Server.Received.Count;
            // On this row Sign leads to a document download, and the request names the document by
            // ClientDocId.
            host.Run("tap Sign");
            Assert.Contains("\"ClientDocId\":502", Sent(sent, "DocumentDownloadRequest").Body);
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
            // A single approval sends a request that includes the consolidated invoice number.
            Assert.Contains("CI-3301", LastBody("ApproveOrDeclineInvoiceRequest"));
            host.Run("tap ApprovalPopupFooterCloseButton");
            // ApproveMoreButton reopens the decision for more rows, and Matches requires CI-3301
            // to come before CI-3302 in the next request, so both invoices are sent together.
            host.Run("tap ApproveMoreButton");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Matches("CI-3301.*CI-3302", LastBody("ApproveOrDeclineInvoiceRequest"));
        }

        [Fact]
        public void ApproveMiscDocuments_ApprovesACreditMemo()
        {
            var host = TestSession.OpenMenu("approvemiscdocs", "supplier");
            var page = host.Show();
            Assert.Contains("6601", page);
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            // The chosen decision appears on the row next to its status before it is applied.
            Assert.Contains("Status: Pending Approval | Approve", host.Show());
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
            // The rebate is named by its ID in the approval request.
            Assert.Contains("8801", LastBody("ApproveOrDeclineManagerRebatesRequest"));
        }

        [Fact]
        public void ApproveServiceInvoices_ListsThemAndApprovesOne()
        {
            var host = TestSession.OpenMenu("approveserviceinvoices");
            var page = host.Show();
            Assert.Contains("Engagement: Network Upgrade (7301)", page);
            Assert.Contains("MSP Invoice ID: 4402 - Final invoice", page);
            // Select Decision#2 acts on invoice 4402 alone, as the checks below show: the request
            // has 4402 and not 4401.
            host.Run("tap Select Decision#2");
            host.Run("tap Approve_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            var approve = LastBody("ApproveOrDeclineOrNMIServiceInvoiceRequest");
            Assert.Contains("\"ServiceInvoiceID\":4402", approve);
            Assert.DoesNotContain("\"ServiceInvoiceID\":4401", approve);
            host.Run("tap Close");
            // Details opens the first invoice, and approving from there sends 4401 with
            // IsFromDetailPage set.
            host.Run("tap Details");
            host.Run("tap ServiceInvoiceDetailApproveButton");
            approve = LastBody("ApproveOrDeclineOrNMIServiceInvoiceRequest");
            Assert.Contains("\"ServiceInvoiceID\":4401", approve);
            Assert.Contains("\"IsFromDetailPage\":true", approve);
        }

        [Fact]
        public void EquipmentAcknowledgment_ListsTheItemsAndOpensOne()
        {
            var host = TestSession.OpenMenu("provisioningequipmentacknowledgement", "resource");
            var page = host.Show();
            Assert.Contains("Equipment: Laptop | Model Number: LT-5540", page);
            // The end date appears only in the popup that opens on tapping the project name, and
            // it disappears again when the popup is cancelled.
            Assert.DoesNotContain("End Date:   12/31/2026", page);
            host.Run("tap Data Center Move");
            Assert.Contains("End Date:   12/31/2026", host.Show());
            host.Run("tap ProvisionAcknowledgmentListPopupCancelButton");
            Assert.DoesNotContain("End Date:   12/31/2026", host.Show());
            host.Run("tap Details");
            Assert.Contains("LT-5540", host.Show());
        }

        [Fact]
        public void ViewServiceInvoices_ListsAnEngagementsInvoices()
        {
            var host = TestSession.OpenMenu("viewengagement");
            // Cancel dismisses the dialog shown on opening the engagement list, before the first
            // engagement's arrow is tapped.
            host.Run("Cancel");
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Service Invoice");
            var page = host.Show();
            Assert.Contains("== ViewServiceInvoicePage", page);
            Assert.Contains("22,200.00 USD", page);
            host.Run("tap Invoices");
            page = host.Show();
            // The page text keeps label and value as separate cells joined by " | ", so an empty
            // cell leaves a blank between two separators.
            Assert.Contains("Service Invoice ID:  | 4401 | Total Amount:  | 14,000.00 USD", page);
            Assert.Contains("Status:  | Approved | Adjustments: 0 | Line Item Vetoes: 1", page);
            // The invoice list is requested for the engagement opened above.
            Assert.Contains("\"EngagementID\":8801", LastBody("ServiceInvoiceActivitListRequest"));
        }

        [Fact]
        public void ServiceInvoiceDetail_TabsLineItemAndVetoWithAReason()
        {
            var host = TestSession.OpenMenu("approveserviceinvoices");
            host.Run("tap Details");
            Assert.Contains("Ortiz Staffing", host.Show());
            host.Run("tap Attachments");
            Assert.Contains("Invoice SP-22.pdf", host.Show());
            (string Tab, string Shows)[] tabs = { ("Approvals", "Finance Review"), ("Approval History", "sam.lee@contoso.example"), ("Fixed", "Access layer rollout") };
            foreach (var (tab, shows) in tabs)
            {
                host.Run("tap moreTabsImageButton");
                host.Run("tap " + tab);
                Assert.Contains(shows, host.Show());
            }
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            Assert.Contains("Core switch install", host.Show());
            host.Run("tap ServiceInvoiceLineItemDetailAssignTrackCodeButton");
            Assert.Contains("TC-100 Network Core", host.Show());
            host.Run("tap ServiceInvoiceTrackCodesTrackCodeNameDropdown");
            host.Run("tap TC-200 Access Layer");
            // Submit returns the confirmation text; OK then closes it, and the request carries the
            // ID of the track code picked from the dropdown.
            Assert.Contains("Track code assigned", host.Run("tap Submit"));
            host.Run("OK");
            Assert.Contains("\"TrackCodeID\":9102", LastBody("UpdateServiceInvoiceLineItemTrackCodeRequest"));
            // The veto starts again from the invoice detail: Fixed tab, the line's arrow, then
            // Veto.
            host.Run("tap Details");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Fixed");
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            host.Run("tap ServiceInvoiceLineItemDetailVetoButton");
            host.Run("tap ServiceInvoiceVetoCancelReasonNameDropdown");
            host.Run("tap Duplicate charge");
            Assert.Contains("Your changes have been saved.", host.Run("tap Submit"));
            var veto = LastBody("SubmitVetoLineItemRequest");
            // The reason is sent as the value of the picked reason, and the line as its detail ID.
            Assert.Contains("\"ReasonForVetoValue\":32", veto);
            Assert.Contains("\"ServieInvoiceDetailID\":5501", veto);
        }

        [Fact]
        public void EquipmentAcknowledgment_SendsTheItemsAnsweredYes()
        {
            var host = TestSession.OpenMenu("provisioningequipmentacknowledgement", "resource");
            host.Run("tap btnSelectDecision");
            host.Run("tap Yes_Option_Button");
            // Answering Yes shows on the item before the acknowledgment is sent.
            Assert.Contains("Equipment Returned Yes", host.Show());
            host.Run("tap ProvisionAcknowledgmentListAcknowledgementButton");
            Assert.Contains("Laptop(LT-5540)", host.Show());
            Assert.Contains("Your changes have been saved.", host.Run("tap secondaryButton"));
            // AcknowledgeIDs maps each item answered Yes to its own ID; NotReturnedIDs stays empty
            // because the one item was answered Yes.
            Assert.Contains("\"AcknowledgeIDs\":{\"71\":71},\"NotReturnedIDs\":{}", LastBody("AcknowledgeDecisionRequest"));
        }

        [Fact]
        public void ApproveInvoices_DeclineNeedsAComment()
        {
            var host = TestSession.OpenMenu("approveinvoices");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            // The mark is taken after the popup opens, so the refusal check sees only what the
            // empty decline sends.
            int sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            Assert.Contains("Please fill in all required fields.", host.Show());
            Assert.DoesNotContain(TestSession.Server.Received.Skip(sent), r => r.Operation == "ApproveOrDeclineInvoiceRequest");
            host.Run("type editor Amounts do not match the PO");
            host.Run("tap footerButtonDecline");
            var decline = LastBody("ApproveOrDeclineInvoiceRequest");
            Assert.Contains("\"ActionTypeID\":2", decline);
            Assert.Contains("\"InvoiceNum\":\"CI-3301\"", decline);
            // The decline sends the action type, the invoice number and the comment typed in the
            // editor.
            Assert.Contains("\"ReasonText\":\"Amounts do not match the PO\"", decline);
        }

        [Fact]
        public void ApproveInvoices_DeclineAfterCancellingTheFirstPopup()
        {
            var host = TestSession.OpenMenu("approveinvoices");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            // Cancelling the first popup and starting over has to leave a decline that still works
            // with the invoice's fields.
            host.Run("tap DeclinePopupFooterCancelButton");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            host.Run("type editor Totals differ");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            // The single substring fixes the order of the fields: the invoice number and dates
            // come first, then the reason text.
            Assert.Contains("\"InvoiceNum\":\"CI-3301\",\"ConsolidatedInvoiceDate\":\"2026-04-30T00:00:00\",\"ConsolidatedInvoiceDateDispl\":\"04/30/2026\",\"ReasonText\":\"Totals differ\"", Sent(sent, "ApproveOrDeclineInvoiceRequest").Body);
        }

        [Fact]
        public void ApproveRebates_DeclinesWithAReason()
        {
            var host = TestSession.OpenMenu("approverebatemiscdocs");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            host.Run("tap Select Reason");
            host.Run("tap Rate not agreed");
            host.Run("type editor Rate differs from contract");
            host.Run("tap footerButtonDecline");
            var decline = LastBody("ApproveOrDeclineManagerRebatesRequest");
            Assert.Contains("\"ActionTypeID\":2", decline);
            Assert.Contains("\"RebateID\":8801", decline);
            // The picked reason's ID is sent right before the typed comment.
            Assert.Contains("\"ReasonsID\":41,\"ReasonText\":\"Rate differs from contract\"", decline);
        }

        [Fact]
        public void ApproveMiscDocuments_DeclinesWithAReason()
        {
            var host = TestSession.OpenMenu("approvemiscdocs", "supplier");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            host.Run("tap Select Reason");
            host.Run("tap Missing backup");
            host.Run("type editor Backup not attached");
            host.Run("tap footerButtonDecline");
            // A misc-document decline sends the comment as Note and the picked reason as
            // RejectionReasonID.
            Assert.Contains("{\"MiscDocID\":6601,\"Note\":\"Backup not attached\",\"RejectionReasonID\":52", LastBody("ApproveOrDeclineMiscDocRequest"));
        }
    }
}
