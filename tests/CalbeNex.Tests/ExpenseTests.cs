// Expense jobs from the left menu, through the host stand-in (data: FilterExpenses*.json, GetExpenseDetailsRequest*.json,
// GetValuesRequiredToCreateExpensesRequest*.json, GetExpenseItemFieldsRequest.json, SaveOrSubmitExpenseReportRequest.json).
using System;
using System.IO;
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class ExpenseTests
    {
        [Fact]
        public void ViewExpenses_ListsTheDataAndOpensADetailWithItsLines()
        {
            var host = TestSession.OpenMenu("viewexpense");
            var list = host.Show();
            Assert.Contains("== ViewExpensePage", list);
            // The row text checks the field labels and their order, each joined to the next by " |
            // ".
            Assert.Contains("Resource: Dana Reyes | Submit Date: 12/03/2026 | Division: Acme Corp | Project: Data Migration | Description: Client visit Boston | Status: Submitted | Pay Amount: 845.20", list);
            Assert.Contains("Description: Training materials", list);

            // Received.Count is taken before the tap and passed to Sent, so only requests made
            // after the tap count, and an earlier request of the same operation cannot pass the
            // check.
            int sent = TestSession.Server.Received.Count;
            var detail = host.Run("tap ViewTimesheetPageRightArrowImageButton");
            // The arrow tapped is the first row's, and the detail request has to carry that
            // report's ID.
            Assert.Contains("\"ExpenseReportID\":5001", Sent(sent, "GetExpenseDetailsRequest").Body);
            Assert.Contains("dataLabel: Client visit Boston", detail);
            // Entries switches the detail to its tab of expense lines, where each line's purpose
            // and amount appear.
            host.Run("tap Entries");
            var lines = host.Show();
            Assert.Contains("Business Purpose: Workshop travel", lines);
            Assert.Contains("Amount: 233.20", lines);

            host.Run("back");
            host.Run("tap searchButton");
            host.Run("type FilterExpenseProjectNameEntry Payroll");
            sent = TestSession.Server.Received.Count;
            host.Run("tap Search");
            // The project name typed into the filter goes to the server in the search request.
            Assert.Contains("\"ProjectName\":\"Payroll\"", Sent(sent, "FilterExpensesForSearchRequest").Body);
        }

        [Fact]
        public void ApproveExpenses_ApprovesOneAndDeclinesOneWithAComment_AnEmptyCommentIsRefused()
        {
            var host = TestSession.OpenMenu("approveexpense");
            Assert.Contains("ID: 5102 | Description: Conference fee", host.Show());
            // The first decision goes to report 5101 and the second to 5102, as the two requests
            // checked below show.
            host.Run("tap Select Decision");
            host.Run("tap Approve_Option_Button");
            host.Run("tap Select Decision");
            host.Run("tap Decline_Option_Button");
            int sent = TestSession.Server.Received.Count;
            // Applying sends the approval for 5101 at once; the decline for 5102 waits for a
            // comment in a popup of its own.
            host.Run("tap ApproveApplyDecisionButton");
            Assert.Contains("{\"ApprovalStepID\":901,\"ExpRptID\":5101,\"ActionID\":3", Sent(sent, "ApproveDeclineExpenseRequest").Body);

            host.Run("tap ApprovalPopupFooterDeclineButton");
            sent = TestSession.Server.Received.Count;
            // With the comment editor still empty, the decline is refused with a validation
            // message, and the next assertion checks that no request of that operation followed
            // the mark.
            host.Run("tap footerButtonDecline");
            Assert.Contains("ValidationErrorLabel: Please fill in all required fields.", host.Show());
            Assert.DoesNotContain(TestSession.Server.Received.Skip(sent), r => r.Operation == "ApproveDeclineExpenseRequest");

            host.Run("type editor Receipts missing");
            host.Run("tap footerButtonDecline");
            // The mark taken before the refused tap still works here, because the refused tap sent
            // nothing, so the last request after it is this decline.
            Assert.Contains("{\"ApprovalStepID\":902,\"ExpRptID\":5102,\"ActionID\":4,\"DeclineReason\":\"Receipts missing\"", Sent(sent, "ApproveDeclineExpenseRequest").Body);
        }

        [Fact]
        public void CreateExpense_TwoLinesNotesAndAnAttachment_SavedAndSubmitted()
        {
            // The resource user (loginrequest.resource.json) is the one who creates expenses.
            var host = TestSession.OpenMenu("viewexpense", "resource");
            host.Run("tap ViewExpenseListAddExpenseFrame");
            host.Run("tap North Division");
            host.Run("tap Data Migration");
            host.Run("type entry Boston trip");
            // The header (division, project, description) has to be set before the Entries tab is
            // opened to add lines.
            host.Run("tap Entries");

            int sent = TestSession.Server.Received.Count;
            AddLine(host, "Airfare", "12/01/2026", "612.00", "Workshop travel");
            var first = Sent(sent, "SaveOrSubmitExpenseReportRequest").Body;
            Assert.Contains("\"ExpRptDesc\":\"Boston trip\"", first);
            // The type and project IDs are the ones the test data gives to Airfare and to the
            // project picked above.
            Assert.Contains("\"ExpItemTypeID\":3,\"ProjID\":301", first);
            // The typed date is sent as an ISO timestamp at midnight, and the amount below as the
            // string that was typed.
            Assert.Contains("\"ExpenseDt\":\"2026-12-01T00:00:00\"", first);
            Assert.Contains("\"BusinessPurpose\":\"Workshop travel\"", first);
            Assert.Contains("\"OrigAmt\":\"612.00\"", first);
            Assert.Contains("Amount: 612.00", host.Show());

            sent = TestSession.Server.Received.Count;
            AddLine(host, "Hotel", "12/02/2026", "233.20", "Workshop stay");
            var second = Sent(sent, "SaveOrSubmitExpenseReportRequest").Body;
            // The second save carries the report ID that the first save returned, and sends the
            // first line again next to the new one: each save sends the whole report.
            Assert.Contains("\"ExpRptID\":5301", second);
            Assert.Contains("\"OrigAmt\":\"612.00\"", second);
            Assert.Contains("\"ExpItemTypeID\":4", second);
            Assert.Contains("\"BusinessPurpose\":\"Workshop stay\"", second);
            Assert.Contains("\"OrigAmt\":\"233.20\"", second);

            // Notes and Attachments are reached through the more-tabs menu.
            host.Run("tap moreTabsImageButton");
            host.Run("tap Notes");
            host.Run("type _editor Receipts attached");
            sent = TestSession.Server.Received.Count;
            host.Run("tap secondaryButton");
            // OK closes the message shown after the save.
            host.Run("OK");
            Assert.Contains("\"Note\":\"Receipts attached\"", Sent(sent, "SaveOrSubmitExpenseReportRequest").Body);

            var receipt = Path.Combine(Path.GetTempPath(), "boston-receipt.pdf");
            File.WriteAllText(receipt, "receipt");
            // CALBENEX_PICK_FILE makes the file picker return this path; the finally block clears
            // it, so nothing that runs later picks this file.
            Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", receipt);
            try
            {
                host.Run("tap moreTabsImageButton");
                host.Run("tap Attachments");
                sent = TestSession.Server.Received.Count;
                host.Run("tap Add Attachment");
            }
            finally
            {
                Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", null);
            }
            var upload = Sent(sent, "UploadAttachmentRequest").Body;
            Assert.Contains("\"ObjectPKID\":5301", upload);
            // The upload carries the file's bytes as Base64 and the file name as its description,
            // tied to report 5301 through ObjectPKID.
            Assert.Contains("\"FileContent\":\"" + Convert.ToBase64String(File.ReadAllBytes(receipt)) + "\"", upload);
            Assert.Contains("\"Description\":\"boston-receipt.pdf\"", upload);

            sent = TestSession.Server.Received.Count;
            host.Run("tap ExpenseDetailEditButton");
            // Confirm answers the confirmation dialog, and Run returns what the screen shows
            // afterwards, including the submit message.
            Assert.Contains("The expense report has been submitted.", host.Run("Confirm"));
            var submit = Sent(sent, "SaveOrSubmitExpenseReportRequest").Body;
            Assert.Contains("\"ExpRptID\":5301", submit);
            Assert.Contains("\"Note\":\"Receipts attached\"", submit);
            // The submit sends the whole report again, with the saved note, and marks it with
            // IsSubmit and the action type.
            Assert.Contains("\"IsSubmit\":true", submit);
            Assert.Contains("\"ActionTypeID\":2", submit);
        }

        [Fact]
        public void CreateExpense_ADeleteTheServerRefuses_IsNotSentAgainWithTheNextSave()
        {
            var host = TestSession.OpenMenu("viewexpense", "resource");
            host.Run("tap ViewExpenseListAddExpenseFrame");
            host.Run("tap North Division");
            host.Run("tap Data Migration");
            host.Run("type entry Boston trip");
            host.Run("tap Entries");
            AddLine(host, "Airfare", "12/01/2026", "612.00", "Workshop travel");
            host.Run("tap Tappable");
            var answer = Path.Combine(TestSession.Served, "SaveOrSubmitExpenseReportRequest.json");
            File.WriteAllText(answer, "{\"ResultSuccess\":false,\"ResultMessages\":[{\"Message\":\"The item could not be deleted.\"}]}");
            try
            {
                host.Run("tap ExpenseDetailDeleteButton");
                // Confirm accepts the delete prompt, and the server's refusal text is what the
                // user then sees; OK dismisses it.
                Assert.Contains("The item could not be deleted.", host.Run("Confirm"));
                host.Run("OK");
            }
            finally
            {
                // The finally block puts the data's own answer back, so the save below, and later
                // tests that share the Served folder, get a success again.
                File.Copy(Path.Combine(TestSession.Data, "SaveOrSubmitExpenseReportRequest.json"), answer, true);
            }
            int sent = TestSession.Server.Received.Count;
            host.Run("tap ExpenseDetailSaveButton");
            var save = Sent(sent, "SaveOrSubmitExpenseReportRequest").Body;
            Assert.Contains("\"BusinessPurpose\":\"Workshop travel\"", save);
            // The refused delete is not kept for the next save: the line is still in the report
            // and DeletedExpenseItems is empty.
            Assert.Contains("\"DeletedExpenseItems\":[]", save);
        }

        /// <summary>
        /// Adds one expense line through the entry form; its save sends the whole report, so a
        /// caller takes its mark before calling and reads the request with Sent afterwards.
        /// </summary>
        static void AddLine(Droid.AndroidHost host, string type, string date, string amount, string purpose)
        {
            host.Run("tap ExpenseDetailAddEntryButton");
            host.Run("tap ExpenseEntryExpenseTypeTelnotraDropDownEntry");
            host.Run("tap " + type);
            host.Run("type ExpenseEntryDateTimeexpenseDt " + date);
            host.Run("type ExpenseDetailEntryorigAmtEntry " + amount);
            host.Run("type ExpenseDetailEntrybusinessPurposeEntry " + purpose);
            host.Run("tap ExpenseDetailSaveButton");
            // OK closes the message shown after the save, leaving the detail page ready for the
            // next action.
            host.Run("OK");
        }
    }
}
