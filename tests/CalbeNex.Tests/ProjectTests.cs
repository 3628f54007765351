// Project and adjustment jobs from the left menu, through the host stand-in.
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    /// <summary>
    /// The "Forms" collection puts this class in one xUnit collection with any other class carrying
    /// that name, so xUnit runs them one after another; they all share TestSession's server and its
    /// Received list, which the request checks below read.
    /// </summary>
    [Collection("Forms")]
    public class ProjectTests
    {
        /// <summary>
        /// Opens the project list, checks that two projects are rendered, then follows a row arrow
        /// into the project detail and moves on to its Track Codes tab.
        /// </summary>
        [Fact]
        public void ViewProjects_ListsTheDataAndOpensAProjectsDetail()
        {
            var host = TestSession.OpenMenu("viewprojects");
            var list = host.Show();
            Assert.Contains("== ViewProjectPage", list);
            Assert.Contains("Version: 1 | Project: Data Migration | Resource: Dana Reyes | Division: North Division | Status: Active", list);
            Assert.Contains("Project: Payroll Upgrade", list);

            // The received count is taken right before the tap and handed to Sent, so the header
            // check reads a request that followed this tap rather than one sent while the list
            // loaded.
            int sent = TestSession.Server.Received.Count;
            // One tap both sends the header request for project 301 and returns the rendered
            // detail text, which the two asserts after the request check read.
            var detail = host.Run("tap ViewProjectPageRightArrowImageButton");
            Assert.Contains("\"ProjectID\":301", Sent(sent, "GetProjectHeaderInfoRequest").Body);
            Assert.Contains("_valueLabel: PO-4411", detail);
            Assert.Contains("dataLabel: Alice Walker", detail);
            // Tabs past the visible ones take two taps: the more-tabs button opens the tab list,
            // and the tab's name picks one.
            host.Run("tap moreTabsImageButton");
            host.Run("tap Track Codes");
            Assert.Contains("- Migration testing", host.Show());
        }

        /// <summary>
        /// Both decisions are set on the list before a single Apply. The approval is checked with
        /// ActionID 3, and the declined row then goes through the decline popup, whose footer
        /// button sends ActionID 4 with a reason and a note.
        /// </summary>
        [Fact]
        public void ApproveProjects_ApprovesOneAndDeclinesOneWithAReason()
        {
            var host = TestSession.OpenMenu("approveprojects");
            Assert.Contains("Version: 3 | Project: Cloud Cost Review | Resource Code: R-101", host.Show());
            // The two Select Decision taps pick Approve and then Decline; the request checks below
            // show that project 311 carries the approval and project 312 the decline.
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap ApproveApplyDecisionButton");
            var approve = Sent(sent, "ProjectApprovalRequest").Body;
            Assert.Contains("\"ActionID\":3", approve);
            Assert.Contains("\"ProjectID\":311", approve);

            // In the decline popup the reason picked from the list arrives as RejectionReasonID
            // 22, and the text typed into the editor arrives as Note.
            host.Run("tap ApprovalPopupFooterDeclineButton");
            host.Run("tap Decline Reason");
            host.Run("tap Scope unclear");
            host.Run("type editor Needs a clearer scope");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            var decline = Sent(sent, "ProjectApprovalRequest").Body;
            Assert.Contains("\"ActionID\":4", decline);
            // The expected text is one unbroken run of JSON, so it also fixes the order in which
            // the fields are written; adding a property between these or reordering them breaks
            // the assert.
            Assert.Contains("\"ProjectID\":312,\"ProjectVersion\":\"3\",\"ProjectName\":\"Cloud Cost Review\",\"ApprovalStepID\":802,\"RejectionReasonID\":22,\"Note\":\"Needs a clearer scope\"", decline);

            // A cleared business unit no longer filters (the page hides the field's clear button, so it is shown here).
            host.Run("tap searchButton");
            // Each text entry sits in row 1 of its group, under its label.
            var versionLabel = Droid.PageText.Of(host.TopPage, host.Popups).Items.First(s => s.Name == "FilterApproveProjectVersionLabel").Element;
            // The label's parent is cast to a Xamarin.Forms Grid, so a different parent makes the
            // cast throw; the check passes when any child of that grid is a TelnotraEntry placed
            // in row 1.
            Assert.Contains(((Xamarin.Forms.Grid)versionLabel.Parent).Children, c => c is Controls.TelnotraEntry && Xamarin.Forms.Grid.GetRow(c) == 1);
            host.Run("tap FilterApproveProjectBusinessUnitEntry");
            host.Run("tap Field Services");
            ((Controls.TelnotraDropDownEntry)Droid.PageText.Of(host.TopPage, host.Popups).Items.First(s => s.Name == "FilterApproveProjectBusinessUnitEntry").Element).IsClearedEnable = true;
            host.Run("tap clearButton");
            sent = TestSession.Server.Received.Count;
            host.Run("tap FilterCommonSearchButton");
            // After the clear, the filter request carries OrgLevelID 0 and an empty BusinessUnit,
            // so the unit picked earlier no longer narrows the search.
            Assert.Contains("\"OrgLevelID\":0,\"BusinessUnit\":\"\"", Sent(sent, "GetApprovalItemRequest").Body);
        }

        /// <summary>
        /// Runs the same two-decision flow on adjustments. The approval body starts with
        /// ApprovalStepID 701 and ActionID 3; the decline starts with step 702, ActionID 4 and the
        /// typed text as DeclineReason, followed by adjustment 6002.
        /// </summary>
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
            // No reason picker is used for adjustments: only the text typed into the editor goes
            // out, as DeclineReason.
            host.Run("type editor Duplicate of credit 5990");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            Assert.Contains("{\"ApprovalStepID\":702,\"ActionID\":4,\"DeclineReason\":\"Duplicate of credit 5990\",\"AdjustmentID\":6002", Sent(sent, "ApproveOrDeclineAdjustmentRequest").Body);
        }

        /// <summary>
        /// Filters the list down to adjustment 6003 and approves it. The Apply tap must show a
        /// warning about a negative sick time balance, and once OK answers it, an approval request
        /// for 6003 must be among those sent since the mark.
        /// </summary>
        [Fact]
        public void ApproveAdjustments_ContinuingPastANegativeSickTimeBalanceApprovesIt()
        {
            var host = TestSession.OpenMenu("approveadjustments");
            host.Run("tap searchButton");
            host.Run("type FilterApproveAdjustmentAdjustmentIDEntry 6003");
            host.Run("tap FilterCommonSearchButton");
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            int sent = TestSession.Server.Received.Count;
            Assert.Contains("negative sick time balance", host.Run("tap ApproveApplyDecisionButton"));
            host.Run("OK");
            Assert.Contains("\"AdjustmentID\":6003", Sent(sent, "ApproveOrDeclineAdjustmentRequest").Body);
        }

        /// <summary>Milestones are an engagement's: its detail's Milestones tab (the project detail has none).</summary>
        static Droid.AndroidHost OpenMilestone()
        {
            var host = TestSession.OpenMenu("viewengagement");
            // The engagement menu opens with a prompt, and Cancel dismisses it before the list is
            // used.
            host.Run("Cancel");
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Milestones");
            // Checks that the Milestones tab lists milestone 9102 before a row arrow is tapped, so
            // a failure here points at the navigation rather than at the detail.
            Assert.Contains("Purchase Order ID:  | 9102 | Title:  | Cut-over", host.Show());
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            // The host is returned on a milestone's detail page, and each caller carries on from
            // there.
            return host;
        }

        /// <summary>
        /// Walks the milestone detail's tabs through the more-tabs button. Of these tabs, only Line
        /// Items is checked for a request: it sends purchase order 9101 with engagement 8801, and
        /// its row shows line item 9202.
        /// </summary>
        [Fact]
        public void Milestones_DetailWithLineItemsTrackCodeAndCustomFields()
        {
            var host = OpenMilestone();
            Assert.Contains("== MilestoneDetailsPage", host.Show());
            Assert.Contains("_valueLabel: Data model and migration plan", host.Show());

            host.Run("tap moreTabsImageButton");
            host.Run("tap View Track Code");
            Assert.Contains("_valueLabel: CC-4410 Data Warehouse", host.Show());
            host.Run("tap moreTabsImageButton");
            host.Run("tap View Custom Fields");
            var fields = host.Show();
            Assert.Contains("Label: Cost Center", fields);
            Assert.Contains("Label: Ben Ortiz", fields);
            host.Run("tap moreTabsImageButton");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap Line Items");
            Assert.Contains("\"PurchaseOrderID\":9101,\"EngagementID\":8801", Sent(sent, "GetEngagementMilestonePOLineItemsRequest").Body);
            Assert.Contains("Line Item ID:  | 9202 | Title:  | Migration plan | Estimated Completion:  | 05/31/2027", host.Show());
        }

        [Fact]
        public void MilestonePOLineItem_DetailAndHistory()
        {
            var host = OpenMilestone();
            // secondaryLabel is tapped as a tab: on the milestone detail it leads to the line
            // items, whose first arrow opens a line item detail, and on that detail it opens the
            // history.
            host.Run("tap secondaryLabel");
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            var detail = host.Show();
            Assert.Contains("== MilestonePOLineItemDetailPage", detail);
            Assert.Contains("_valueLabel: Warehouse schema", detail);

            int sent = TestSession.Server.Received.Count;
            host.Run("tap secondaryLabel");
            // The history request names line item 9201, and its row shows the amount change, which
            // ties the history to the opened item.
            Assert.Contains("\"PurchaseOrderLineItemID\":9201", Sent(sent, "GetPOLineItemHistoryRequest").Body);
            Assert.Contains("Field Name: Amount | User Name: Alice Walker | Impersonated By User:  | Prior Value: $20,000.00 | New Value: $25,000.00", host.Show());
        }

        /// <summary>
        /// Edit fills the form with the loaded values, and saving without changes must send them
        /// back unchanged. The amount shown as $25,000.00 in the history goes out as the string
        /// "25000.00": two decimals, no currency sign, no group separator.
        /// </summary>
        [Fact]
        public void MilestonePOLineItem_EditSavesTheLoadedValues()
        {
            var host = OpenMilestone();
            host.Run("tap secondaryLabel");
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            host.Run("tap MilestonePOLineItemMoreButton");
            host.Run("tap Edit");
            Assert.Contains("MilestoneAddEditLineItemPOTitleEntry: \"Schema design\"", host.Show());
            int sent = TestSession.Server.Received.Count;
            host.Run("tap Save");
            Assert.Contains("\"POLTitle\":\"Schema design\",\"POLDescription\":\"Warehouse schema\",\"POLAmount\":\"25000.00\"", Sent(sent, "SaveLineItemRequest").Body);

            // Removing a line item that came without its line item ID fails, and the page stays usable.
            host.Run("OK");
            // The #2 suffix picks another of the arrow buttons that share this name, so a
            // different milestone row is opened than the one OpenMilestone used.
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton#2");
            host.Run("tap secondaryLabel");
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            host.Run("tap MilestonePOLineItemMoreButton");
            host.Run("tap Remove");
            // OK dismisses the failure message from Remove; the more button and Edit must still
            // work afterwards, which the page check at the end proves.
            host.Run("OK");
            host.Run("tap MilestonePOLineItemMoreButton");
            host.Run("tap Edit");
            Assert.Contains("== MileStoneAddEditLineItemPage", host.Show());
        }

        /// <summary>
        /// Filters adjustments by ID 6001 and a business unit. The typed ID goes out as
        /// AdjustmentID 6001, and the picked unit as OrgLevelID 42.
        /// </summary>
        [Fact]
        public void ApproveAdjustments_FilterByIdAndBusinessUnit()
        {
            var host = TestSession.OpenMenu("approveadjustments");
            host.Run("tap searchButton");
            host.Run("type FilterApproveAdjustmentAdjustmentIDEntry 6001");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap FilterApproveAdjustmentBusinessUnitEntry");
            // Sent is called only to check that opening the picker sent a BusinessUnitRequest; its
            // result is not used.
            Sent(sent, "BusinessUnitRequest");
            Assert.Contains("- South Division", host.Show());
            host.Run("tap Field Services");
            Assert.Contains("valueLabel: Field Services", host.Show());
            sent = TestSession.Server.Received.Count;
            host.Run("tap FilterCommonSearchButton");
            var filter = Sent(sent, "FilterAdjustmentsForApprovalRequest").Body;
            Assert.Contains("\"AdjustmentID\":6001", filter);
            Assert.Contains("\"OrgLevelID\":42", filter);
            Assert.Contains("== ApproveAdjustmentPage", host.Show());
        }

        /// <summary>
        /// From the adjustment list's Details it checks the summary, the secondaryLabel tab with
        /// the pay lines and the Approval History tab, then declines from the detail page's own
        /// button.
        /// </summary>
        [Fact]
        public void AdjustmentDetail_DetailsApprovalHistoryAndDeclineWithAReason()
        {
            var host = TestSession.OpenMenu("approveadjustments");
            host.Run("tap Details");
            var summary = host.Show();
            Assert.Contains("== AdjustmentDetailPage", summary);
            Assert.Contains("AdjustmentDetailOriginalDocumentValue: Timesheet 7001 12/05/2026", summary);

            host.Run("tap secondaryLabel");
            Assert.Contains("Pay Code: Overtime | Pay Unit: Hours | Units: 4.00", host.Show());
            host.Run("tap moreTabsImageButton");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap Approval History");
            // The history request carries ObjectID 7 together with the adjustment's ID, 6001, as
            // ObjectPKID.
            Assert.Contains("\"ObjectID\":7,\"ObjectPKID\":6001", Sent(sent, "GetApprovalHistoryRequest").Body);
            Assert.Contains("Step Name: Engagement Manager Review | Approver: Alice Walker", host.Show());

            // primaryLabel returns to the first tab, which holds AdjustmentDetailDeclineButton.
            host.Run("tap primaryLabel");
            host.Run("tap AdjustmentDetailDeclineButton");
            host.Run("type editor Rate already corrected");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            // A decline from the detail page sends the same request, in the same field order, as a
            // decline from the list, here with step 701 for adjustment 6001.
            Assert.Contains("{\"ApprovalStepID\":701,\"ActionID\":4,\"DeclineReason\":\"Rate already corrected\",\"AdjustmentID\":6001", Sent(sent, "ApproveOrDeclineAdjustmentRequest").Body);
        }

        /// <summary>
        /// Reaches adjustments from a timesheet. Its Adjustment Tracking tab asks for tracks with
        /// AdjDocumentType T and timesheet 7001, and a row arrow then opens adjustment 6001's
        /// detail.
        /// </summary>
        [Fact]
        public void AdjustmentTrack_FromATimesheetOpensAnAdjustmentsDetail()
        {
            var host = TestSession.OpenMenu("viewtimesheet");
            host.Run("tap ViewTimesheetPageRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap Adjustment Tracking");
            Assert.Contains("\"AdjDocumentType\":\"T\",\"AdjTimesheetID\":7001", Sent(sent, "GetAdjustmentTracksForTimesheetRequest").Body);
            Assert.Contains("Create Date: 11/20/2026 | Status: Approved | Type: T | Hours: -2.00", host.Show());

            sent = TestSession.Server.Received.Count;
            // The arrow in the tracking rows carries the NotesListPage name, yet it sends the
            // timesheet adjustment details request and opens an AdjustmentDetailPage.
            host.Run("tap NotesListPageRightArrowImageButton");
            Assert.Contains("\"TimeSheetAdjustmentID\":6001", Sent(sent, "GetTimesheetAdjustmentDetailsRequest").Body);
            Assert.Contains("== AdjustmentDetailPage", host.Show());
        }

        /// <summary>
        /// Goes from an engagement through Service Invoice and Invoices to an invoice, then through
        /// its Fixed tab to a line item. The last secondaryLabel tap asks for that item's
        /// adjustment history by service invoice 4401.
        /// </summary>
        [Fact]
        public void AdjustmentHistory_OfAServiceInvoiceLineItem()
        {
            var host = TestSession.OpenMenu("viewengagement");
            host.Run("Cancel");
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Service Invoice");
            host.Run("tap Invoices");
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Fixed");
            host.Run("tap EngagementMileStoneLineItemRightArrowImageButton");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap secondaryLabel");
            Assert.Contains("\"ServiceInvoiceID\":4401", Sent(sent, "GetAdjustmentHistoryRequest").Body);
            Assert.Contains("Adjustment ID: 6102 | Approver: 12/04/2026 | Notes: Extra cabling | Adjustment Reason: Scope change", host.Show());
        }
    }
}
