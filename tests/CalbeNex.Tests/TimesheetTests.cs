// Timesheet jobs from the left menu, through the host stand-in (data: Filter/Get...Timesheet*.json).
using System.IO;
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    /// <summary>
    /// Shares the "Forms" collection, so these tests never run alongside the requisition tests
    /// against the one server.
    /// </summary>
    [Collection("Forms")]
    public class TimesheetTests
    {
        /// <summary>
        /// Covers the client manager's timesheet list, a detail with its entries, and a search by
        /// project name.
        /// </summary>
        [Fact]
        public void ViewTimesheets_ListsTheDataAndOpensADetailWithItsEntries()
        {
            var host = TestSession.OpenMenu("viewtimesheet");
            var list = host.Show();
            Assert.Contains("== ViewTimesheetPage", list);
            // List rows join their captions with " | ", and dates are shown as MM/dd/yyyy.
            Assert.Contains("Resource: Dana Reyes | Period End: 12/05/2026 | Customer: Acme Corp | Project: Data Migration | Status: Submitted", list);
            Assert.Contains("Resource: Omar Haddad", list);

            // Sent(mark, ...) only looks at requests after this count. An earlier test's request
            // of the same operation therefore cannot satisfy the check.
            int sent = TestSession.Server.Received.Count;
            // Run returns the text that the tap shows, so the detail's PO number can be checked
            // directly.
            var detail = host.Run("tap ViewTimesheetPageRightArrowImageButton");
            Assert.Contains("\"TimesheetID\":7001", Sent(sent, "GetTimesheetDetailsRequest").Body);
            Assert.Contains("dataLabel: PO-4411", detail);
            host.Run("tap Entries");
            var entries = host.Show();
            Assert.Contains("Pay Code: Overtime", entries);
            // Entry units are shown with two decimals.
            Assert.Contains("Units: 8.00", entries);

            host.Run("back");
            host.Run("tap searchButton");
            host.Run("type FilterTimesheetProjectNameEntry Payroll");
            // The mark is taken after typing and before Search, so only the filter request sent by
            // Search is checked.
            sent = TestSession.Server.Received.Count;
            host.Run("tap Search");
            Assert.Contains("\"ProjectName\":\"Payroll\"", Sent(sent, "FilterTimesheetsForSearchRequest").Body);
            Assert.Contains("== ViewTimesheetPage", host.Show());
        }

        [Fact]
        public void SowTimesheets_ListsTheDataAndOpensADetail()
        {
            var host = TestSession.OpenMenu("sowviewtimesheet");
            var list = host.Show();
            // SOW rows show dates as dd-MMM-yyyy, unlike the MM/dd/yyyy of the other timesheet
            // list.
            Assert.Contains("Timesheet ID: 8202 | Resource Name: Tom Becker | Engagement Name: Mobile App SOW | Period Ending Date: 05-Dec-2026 | Status: Approved", list);
            int sent = TestSession.Server.Received.Count;
            // A row can be tapped by its resource name. Tom Becker's row opens timesheet 8202.
            var detail = host.Run("tap Tom Becker");
            Assert.Contains("\"TimesheetID\":8202", Sent(sent, "SOWTimesheetDetailsRequest").Body);
            Assert.Contains("dataLabel: Northwind Services", detail);

            // 8201 has track codes and a two-day week: each pay code's total is its panel's Total slot.
            host.Run("back");
            host.Run("tap Priya Nair");
            host.Run("tap moreTabsImageButton");
            // The tap's own output and the page after it are joined, so an error shown during the
            // tap would also be caught.
            var lineItems = host.Run("tap Line Items") + host.Show();
            Assert.Contains("TimesheetStandardValueLabel: 14.5", lineItems);
            Assert.DoesNotContain("A technical problem occurred", lineItems);
            // Edit must show the same 14.5 total without the technical-problem message.
            var edit = host.Run("tap Edit");
            Assert.Contains("TimesheetStandardValueLabel: 14.5", edit);
            Assert.DoesNotContain("A technical problem occurred", edit);
        }

        [Fact]
        public void SowTimesheets_CreatesOneWithTheHoursEntered()
        {
            // Signs in as the resource of data/loginrequest.resource.json, ResourceID 6120.
            var host = TestSession.OpenMenu("sowviewtimesheet", "resource");
            host.Run("tap ViewTimesheetListAddTimeFrame");
            host.Run("tap SowCreateTimesheetTELNOTRADropDownEngagement");
            host.Run("tap Warehouse Automation SOW");
            host.Run("tap SowCreateTimesheetTELNOTRADropDownPeriodEnding");
            // 12-Dec-2026 is a Saturday, so the entry grid starts at Monday 12/07, six days
            // earlier.
            Assert.Contains("TimesheetheaderCaptionLabel: Mon 12/07", host.Run("tap 12-Dec-2026"));
            // The units entry found first is Monday's, so 8 lands on 2026-12-07.
            host.Run("type TimesheetEntryPageEntryUnits 8");
            int sent = TestSession.Server.Received.Count;
            Assert.Contains("Timesheet saved successfully", host.Run("tap Save"));
            var save = Sent(sent, "SaveSOWTimesheetRequest").Body;
            // A new timesheet goes out with TimesheetID 0, the resource, engagement 5101 and the
            // picked ending date.
            Assert.Contains("{\"TimesheetID\":0,\"ResourceID\":6120,\"EngagementID\":5101,\"TimesheetEndingDate\":\"2026-12-12T00:00:00\"", save);
            // The typed 8 is sent as the number 8.0 under pay code 711. The other numeric fields
            // of the entry stay 0.
            Assert.Contains("\"EngagementPaycodeID\":711,\"TimesheetDate\":\"2026-12-07T00:00:00\",\"BillableUnits\":0.0,\"PaycodeRateTypeID\":0,\"Multiplier\":0.0,\"TimesheetDetailID\":0,\"Units\":8.0", save);
            host.Run("OK");
            // After OK, the detail shows 8203, the ID the test data gives the saved timesheet.
            Assert.Contains("dataLabel: 8203", host.Show());
        }

        [Fact]
        public void SowTimesheets_ShowsTheAdjustmentHistoryAndAdjustsTheHours()
        {
            var host = TestSession.OpenMenu("sowviewtimesheet");
            host.Run("tap Tom Becker");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Adjustment History");
            // The adjustment shows its negative total, -1.
            Assert.Contains("Adjustment ID: 9302 | Status: Pending Approval | Total Hours: -1", host.Show());
            // Edit fills the units entry with the timesheet's current 8.0.
            Assert.Contains("Entry TimesheetEntryPageEntryUnits: \"8.0\"", host.Run("tap Edit"));
            host.Run("type TimesheetEntryPageEntryUnits 6");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap Save");
            var save = Sent(sent, "SaveSOWTimesheetRequest").Body;
            // Adjusting keeps the timesheet's own ID 8202, unlike the 0 of a new one.
            Assert.Contains("{\"TimesheetID\":8202,", save);
            // The edited day, 2026-11-30 under pay code 721, goes out with Units 6.0 and
            // TimesheetDetailID 0.
            Assert.Contains("\"EngagementPaycodeID\":721,\"TimesheetDate\":\"2026-11-30T00:00:00\",\"BillableUnits\":0.0,\"PaycodeRateTypeID\":0,\"Multiplier\":0.0,\"TimesheetDetailID\":0,\"Units\":6.0", save);
        }

        [Fact]
        public void ApproveTimesheets_ApprovesOneAndDeclinesOneWithAReason()
        {
            var host = TestSession.OpenMenu("approvetimesheet");
            Assert.Contains("Timesheet ID: 7102 | Resource Code: R-101 | Resource: Omar Haddad", host.Show());
            // 7103 is STARTED: its own popup hides Decline, the select-all popup after it offers it.
            Assert.DoesNotContain("Decline_Option_Button", host.Run("tap Select Decision#3") + host.Show());
            // NoSelection_Option_Button closes the popup without staging a decision.
            host.Run("tap NoSelection_Option_Button");
            // ApproveMoreButton opens the select-all popup, which does offer Decline.
            host.Run("tap ApproveMoreButton");
            Assert.Contains("Label Decline_Option_Button: Decline", host.Show());
            host.Run("tap NoSelection_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            // With the first row now showing its decision, the next "Select Decision" found is the
            // second row's. So 7101 is staged to approve and 7102 to decline.
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            // Apply Decision sends the approval at once, while the decline waits for the popup's
            // reason form.
            host.Run("tap ApproveApplyDecisionButton");
            var approve = Sent(sent, "ApproveOrDeclineTimesheetRequest").Body;
            Assert.Contains("\"TimeSheetID\":7101", approve);
            Assert.Contains("\"ActionTypeID\":1", approve);

            host.Run("tap ApprovalPopupFooterDeclineButton");
            host.Run("tap Decline Reason");
            host.Run("tap Wrong project");
            host.Run("type editor Not my project");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            var decline = Sent(sent, "ApproveOrDeclineTimesheetRequest").Body;
            Assert.Contains("\"TimeSheetID\":7102", decline);
            // The reason goes out as RejectionReasonID 12, right after the Note, a different shape
            // from the SOW decline's ReasonsID.
            Assert.Contains("\"Note\":\"Not my project\",\"RejectionReasonID\":12", decline);
            Assert.Contains("\"ActionTypeID\":2", decline);

            host.Run("tap ApprovalPopupFooterCloseButton");
            // Details#2 opens the second row. The "\n" ties the Project Version caption to its
            // value 2 on the next line.
            Assert.Contains("captionLabel: Project Version\nLabel dataLabel: 2\n", host.Run("tap Details#2"));
        }

        [Fact]
        public void ApproveTimesheets_DeclineWithNoReason_IsRefused()
        {
            var host = TestSession.OpenMenu("approvetimesheet");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            host.Run("tap ApproveApplyDecisionButton");
            // The mark follows Apply Decision, so only what the footer tap itself sends is
            // checked.
            int sent = TestSession.Server.Received.Count;
            var shown = host.Run("tap footerButtonDecline") + host.Show();
            Assert.Contains("ValidationErrorLabel: Please fill in all required fields.", shown);
            // No decline request may appear after the mark once the validation text is shown.
            Assert.DoesNotContain(TestSession.Server.Received.Skip(sent), r => r.Operation == "ApproveOrDeclineTimesheetRequest");
        }
        [Fact]
        public void CreateTimesheet_SavesAnEntryWithTheDatePayCodeTrackCodeAndHoursPicked_ThenSubmits()
        {
            var host = TestSession.OpenMenu("viewtimesheet", "resource");
            host.Run("tap ViewTimesheetListAddTimeFrame");
            host.Run("tap North Division");
            host.Run("tap Data Migration");
            // The mark precedes the date pick, so the sick-time request checked below is one sent
            // after it.
            int sent = TestSession.Server.Received.Count;
            // Copy Previous is offered; the copy the server refuses shows its message and leaves Save working.
            var offer = Path.Combine(TestSession.Served, "ShowHideCopyTimesheetRequest.json");
            File.WriteAllText(offer, "{\"ResultSuccess\":true,\"ResultMessages\":[],\"EnableCloneTimesheet\":true}");
            // Serve replaces the copy answer with a failure carrying the message the test expects
            // to see.
            TestSession.Serve("GetTimesheetDetailsForCopyTimesheetRequest", "{\"ResultSuccess\":false,\"ResultMessages\":[{\"Message\":\"No previous timesheet to copy.\"}]}");
            try
            {
                // Picking the period end 12/12/2026 opens the new timesheet's detail, with its PO.
                Assert.Contains("dataLabel: PO-4411", host.Run("tap 12/12/2026"));
                Assert.Contains("No previous timesheet to copy.", host.Run("tap Copy Previous"));
                host.Run("OK");
            }
            finally
            {
                File.Delete(offer);
                // Serve with no JSON puts the data folder's own answer back. The finally block
                // does this even if an assert above fails.
                TestSession.Serve("GetTimesheetDetailsForCopyTimesheetRequest");
            }
            // Opening the detail asked for the sick-time balance of resource 6120.
            Assert.Contains("\"ResourceID\":6120,", Sent(sent, "GetSickTimeAccrualBalanceRequest").Body);
            host.Run("tap Entries");
            host.Run("tap Add Entry");
            host.Run("tap TimesheetEntryPageEntryDropDown");
            host.Run("tap 12/08/2026");
            host.Run("tap TimesheetEntryPageEntryPayEntryDropDown");
            host.Run("tap Regular");
            host.Run("tap TimesheetEntryPageEntryTrackEntryDropDown");
            host.Run("tap Migration build");
            host.Run("type TimesheetEntryPageEntryUnits 7.5");
            sent = TestSession.Server.Received.Count;
            host.Run("tap TimesheetDetailSaveButton");
            var save = Sent(sent, "SaveOrSubmitTimesheetRequest").Body;
            // ActionTypeID 1 saves the timesheet; the submit below sends 2 for the same project
            // 301.
            Assert.Contains("\"ActionTypeID\":1,\"ProjectID\":301", save);
            Assert.Contains("\"EndDate\":\"2026-12-12T00:00:00\"", save);
            Assert.Contains("{\"TimesheetEntryDate\":\"2026-12-08T00:00:00\"", save);
            Assert.Contains("\"PayCodeID\":1,", save);
            Assert.Contains("\"TrackCodeID\":91,", save);
            // Units go out as the string "7.5", not as a number as in the SOW save.
            Assert.Contains("\"Units\":\"7.5\"", save);

            // The saved draft (data: GetTimesheetDetailsRequest@TimesheetID=7201) offers Submit.
            host.Run("OK");
            sent = TestSession.Server.Received.Count;
            // Submit resends the saved entry under TimesheetID 7201, the draft returned after
            // saving.
            Assert.Contains("The timesheet has been submitted.", host.Run("tap Submit"));
            var submit = Sent(sent, "SaveOrSubmitTimesheetRequest").Body;
            Assert.Contains("{\"TimesheetID\":7201,\"ActionTypeID\":2,\"ProjectID\":301", submit);
            Assert.Contains("\"PayCodeID\":1,", submit);
            Assert.Contains("\"TrackCodeID\":91,", submit);
            Assert.Contains("\"Units\":\"7.5\"", submit);
        }

        [Fact]
        public void CreateTimesheet_ListsTheProjectsTrackCodesAndAddsOne()
        {
            // Same path as the create test, but with the copy answer left as the data folder gives
            // it.
            var host = TestSession.OpenMenu("viewtimesheet", "resource");
            host.Run("tap ViewTimesheetListAddTimeFrame");
            host.Run("tap North Division");
            host.Run("tap Data Migration");
            // A copy of the previous timesheet without custom fields brings its entries.
            var offer = Path.Combine(TestSession.Served, "ShowHideCopyTimesheetRequest.json");
            File.WriteAllText(offer, "{\"ResultSuccess\":true,\"ResultMessages\":[],\"EnableCloneTimesheet\":true}");
            try
            {
                host.Run("tap 12/12/2026");
                // The copy must finish without the technical-problem message, and its entries show
                // up as 6.00 units.
                Assert.DoesNotContain("A technical problem occurred", host.Run("tap Copy Previous"));
            }
            finally
            {
                File.Delete(offer);
            }
            host.Run("tap Entries");
            Assert.Contains("Units: 6.00", host.Show());
            host.Run("tap moreTabsImageButton");
            // The Track Codes tab lists the project's unassigned codes with their assignment
            // status.
            Assert.Contains("Track Code: MIG-03 | Name: Migration cutover | Assignment Status: No", host.Run("tap Track Codes") + host.Show());
            host.Run("tap Add Track Code");
            host.Run("type AddTrackCodeEntry MIG-04");
            host.Run("type AddTrackCodeNameEntry Migration support");
            int sent = TestSession.Server.Received.Count;
            Assert.Contains("The track code has been added.", host.Run("tap Submit"));
            // A new track code goes out with TrackCodeID 0 under project 301.
            Assert.Contains("{\"ProjectID\":301,\"TrackCodeID\":0,\"TrackCode\":\"MIG-04\",\"TrackCodeName\":\"Migration support\"", Sent(sent, "AddorEditProjectTrackCodeRequest").Body);
            // After the add, the unassigned list is requested again.
            Assert.Contains(TestSession.Server.Received.Skip(sent), r => r.Operation == "FilterUnAssignedTrackCodesToProjectRequest");
        }

        [Fact]
        public void ApproveSowTimesheets_ApprovesOneAndDeclinesOneWithAReason()
        {
            var host = TestSession.OpenMenu("approvesowtimesheet");
            Assert.Contains("Timesheet ID: 8102 | Resource Name: Tom Becker | Resource Code: S-201", host.Show());
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap ApproveApplyDecisionButton");
            var approve = Sent(sent, "ApproveOrDeclineSOWTimesheetsRequest").Body;
            // Approval sends the SOWTimesheets array, pairing each TimesheetID with its
            // ApprovalStepID, here 8101 with 1801.
            Assert.Contains("\"ActionTypeID\":1,\"SOWTimesheets\":[{\"TimesheetID\":8101,\"ApprovalStepID\":1801", approve);

            host.Run("tap ApprovalPopupFooterDeclineButton");
            host.Run("tap Decline Reason");
            host.Run("tap Wrong project");
            host.Run("type editor Hours not agreed");
            sent = TestSession.Server.Received.Count;
            host.Run("tap footerButtonDecline");
            var decline = Sent(sent, "ApproveOrDeclineSOWTimesheetsRequest").Body;
            Assert.Contains("\"ActionTypeID\":2", decline);
            Assert.Contains("\"TimesheetID\":8102,\"ApprovalStepID\":1802", decline);
            // The SOW decline carries ReasonsID and ReasonText next to each other.
            Assert.Contains("\"ReasonsID\":12,\"ReasonText\":\"Hours not agreed\"", decline);
        }

        [Fact]
        public void ApproveSowTimesheets_WithNoDeclineReasons_DeclinesOnlyTheOneStagedAsDecline()
        {
            var host = TestSession.OpenMenu("approvesowtimesheet");
            var reasons = Path.Combine(TestSession.Served, "GetTimesheetRejectReasonDropDownRequest.json");
            // An empty reason list makes the decline go without a reason form.
            File.WriteAllText(reasons, "{\"ResultSuccess\":true,\"ResultMessages\":[],\"RejectionReasonDropDown\":{\"DropDownItemList\":[]}}");
            try
            {
                host.Run("tap Select Decision");
                host.Run("tap Approve_Option_Button");
                host.Run("tap Select Decision");
                host.Run("tap Decline_Option_Button");
                host.Run("tap ApproveApplyDecisionButton");
                int sent = TestSession.Server.Received.Count;
                // With no reasons to pick, the footer's Decline button sends at once.
                host.Run("tap ApprovalPopupFooterDeclineButton");
                var decline = Sent(sent, "ApproveOrDeclineSOWTimesheetsRequest").Body;
                Assert.Contains("\"ActionTypeID\":2,\"SOWTimesheets\":[{\"TimesheetID\":8102,", decline);
                // Only 8102, the one staged as Decline, may be in the decline. 8101 was already
                // sent as an approval.
                Assert.DoesNotContain("\"TimesheetID\":8101", decline);
            }
            finally
            {
                // Copying the data folder's file back has the same effect as Serve with no JSON,
                // and it runs even when an assert fails.
                File.Copy(Path.Combine(TestSession.Data, "GetTimesheetRejectReasonDropDownRequest.json"), reasons, true);
            }
        }
    }
}
