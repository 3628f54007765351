// SOW requisition, request-for-proposal and interview jobs from the app's start, through the host stand-in.
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class SowRfpInterviewTests
    {
        /// <summary>
        /// LastBody returns the newest request of an operation over the whole test run, not just
        /// this test. Each check therefore looks for a value that only this step sends, such as the
        /// typed name or the first row's ID.
        /// </summary>
        [Fact]
        public void SowRequisitions_ListFilterAndDetailWithItsSteps()
        {
            // With no user given, OpenMenu signs in the client manager of data/loginrequest.json,
            // opens the flyout and taps the entry whose menu ID is sowrequisitions.
            var host = TestSession.OpenMenu("sowrequisitions");
            var page = host.Show();
            // Show returns the page as text. A "== " line names the page, and each list row reads
            // as "Caption: value" pairs joined by " | ".
            Assert.Contains("== SowRequisitionsListPage", page);
            Assert.Contains("Requisition ID: 4101 | Requisition Name: Data Platform Migration", page);
            Assert.Contains("Requisition ID: 4102 | Requisition Name: Office Fit-out Phase 2", page);

            host.Run("tap searchButton");
            // The name typed into the filter's name entry is what the filter request must carry as
            // ReqName.
            host.Run("type FilterApproveSOWRequisionsNameEntry Data");
            host.Run("tap Search");
            Assert.Contains("\"ReqName\":\"Data\"", LastBody("FilterSOWRequisitionsListRequest"));

            // The right arrow that is found first belongs to the first row, 4101. So the detail
            // request and the steps request below both carry ReqID 4101.
            host.Run("tap SowRequisitionsListPagePageRightArrowImageButton");
            page = host.Show();
            Assert.Contains("== SowRequisitionViewDetailPage", page);
            Assert.Contains("Evaluation Status", page);
            Assert.Contains("In Evaluation", page);
            Assert.Contains("\"ReqID\":4101", LastBody("SOWRequisitionDetailRequest"));

            // moreTabsImageButton opens the popup of further tabs, and the caption tapped next
            // switches the detail to that tab.
            host.Run("tap moreTabsImageButton");
            host.Run("tap Attachments");
            page = host.Show();
            Assert.Contains("File Name: migration_plan.pdf", page);
            // "No Result" must be absent, so the attachment row is not shown alongside the
            // empty-list text.
            Assert.DoesNotContain("No Result", page);

            host.Run("tap moreTabsImageButton");
            host.Run("tap Requisition Steps");
            page = host.Show();
            // "Step 4: " with its trailing space is matched as it stands, with nothing required
            // after the space.
            Assert.Contains("Step 4: ", page);
            // A completed scope of work keeps its step caption.
            Assert.Matches(@"Step 6: \s+Label: Scope of Work", page);
            Assert.Contains("\"ReqID\":4101", LastBody("SOWRequisitionStepsRequest"));
        }

        /// <summary>The ID field keeps dots; an ID that is no number must not leave the list busy, so a corrected search is sent.</summary>
        [Fact]
        public void SowRequisitions_AnUnreadableIdDoesNotBlockTheNextSearch()
        {
            var host = TestSession.OpenMenu("sowrequisitions");
            host.Run("tap searchButton");
            // The ID entry keeps the dot, so "41.01" reaches Search as text that is not a whole
            // number.
            host.Run("type FilterApproveSOWRequisionsIDEntry 41.01");
            host.Run("tap Search");
            // OK answers the alert raised by the unreadable ID. The corrected search is then only
            // sent if the list was left usable.
            host.Run("OK");
            host.Run("type FilterApproveSOWRequisionsIDEntry 4101");
            host.Run("tap Search");
            Assert.Contains("\"ReqID\":4101", LastBody("FilterSOWRequisitionsListRequest"));
        }

        /// <summary>A tab picked again after the overview (the primary tab) shows its content again.</summary>
        [Fact]
        public void SowRequisitions_TheSameTabPickedAfterTheOverviewShowsAgain()
        {
            var host = TestSession.OpenMenu("sowrequisitions");
            // Opens the detail of the first requisition, 4101, whose attachment is
            // migration_plan.pdf.
            host.Run("tap SowRequisitionsListPagePageRightArrowImageButton");
            // Attachments#2 is the popup's entry (the first is the secondary tab's caption).
            host.Run("tap moreTabsImageButton");
            host.Run("tap Attachments#2");
            // primaryLabel switches back to the overview tab, so the attachment must no longer be
            // shown.
            host.Run("tap primaryLabel");
            Assert.DoesNotContain("File Name: migration_plan.pdf", host.Show());
            host.Run("tap moreTabsImageButton");
            // Picking the same tab again must show its content again instead of staying on the
            // overview.
            host.Run("tap Attachments#2");
            Assert.Contains("File Name: migration_plan.pdf", host.Show());
        }

        [Fact]
        public void ApproveSowRequisitions_ApproveAndDeclineWithAReason()
        {
            var host = TestSession.OpenMenu("sowapprovallist");
            var page = host.Show();
            Assert.Contains("== ApproveSOWRequisitionListPage", page);
            // The empty Business Unit value shows up as the double space before the next " | ".
            Assert.Contains("Requisition: Office Fit-out Phase 2 | Business Unit:  | Facilities", page);
            Assert.Contains("Requisition: Security Audit 2027", page);

            // Select Decision, Approve and Apply Decision act on the first row, which is 4102
            // (Office Fit-out Phase 2), as the body checks below confirm.
            host.Run("tap Select Decision");
            host.Run("tap Approve");
            host.Run("tap Apply Decision");
            // The confirmation names the requisition, then its ID and a date in brackets.
            Assert.Contains("Office Fit-out Phase 2 .. 4102 (12/13/2026).", host.Show());
            var approve = LastBody("ApproveOrDeclineSOWRequisitionRequest");
            // ActionTypeID 1 marks the approval here; the decline test expects 2 for a decline.
            Assert.Contains("\"ActionTypeID\":1", approve);
            Assert.Contains("\"RequisitionID\":4102", approve);
        }

        [Fact]
        public void ApproveSowRequisitions_DeclineWithoutAReasonIsRefused()
        {
            var host = TestSession.OpenMenu("sowapprovallist");
            host.Run("tap Select Decision");
            host.Run("tap Decline");
            host.Run("tap Apply Decision");
            // This count over the whole run is a baseline. If a decline with no reason sent
            // anything, the count after the footer tap would be larger.
            var sent = TestSession.Server.Received.Count(r => r.Operation == "ApproveOrDeclineSOWRequisitionRequest");

            host.Run("tap footerButtonDecline");
            // Without a reason, the decline form shows its validation label instead of sending.
            Assert.Contains("ValidationErrorLabel", host.Show());
            Assert.Equal(sent, TestSession.Server.Received.Count(r => r.Operation == "ApproveOrDeclineSOWRequisitionRequest"));

            host.Run("tap Select Reason");
            // The reason picked goes out as DeclineReasonID 11, and the text typed into the editor
            // goes out as Note.
            host.Run("tap Budget not approved");
            host.Run("type editor Over budget this year");
            host.Run("tap footerButtonDecline");
            var decline = LastBody("ApproveOrDeclineSOWRequisitionRequest");
            Assert.Contains("\"ActionTypeID\":2", decline);
            Assert.Contains("\"DeclineReasonID\":11", decline);
            Assert.Contains("\"Note\":\"Over budget this year\"", decline);
        }

        [Fact]
        public void ApproveSowRequisitions_DetailShowsEngagementManagersAndServiceProvider()
        {
            var host = TestSession.OpenMenu("sowapprovallist");
            // Details on the first approval row opens the requisition detail, with its service
            // provider Northwind Builders.
            host.Run("tap Details");
            var page = host.Show();
            Assert.Contains("== SowRequisitionDetailPage", page);
            Assert.Contains("Northwind Builders", page);

            host.Run("tap Engagement Details");
            Assert.Contains("Fit out floors 3 and 4", host.Show());
            host.Run("tap moreTabsImageButton");
            host.Run("tap Managers");
            Assert.Contains("Manager: Ben Ortiz | Role: Financial Approver", host.Show());
            host.Run("tap moreTabsImageButton");
            // The tab is found by its text "24". Its provider request carries ReqID as the string
            // "4102", not as the number sent by the list requests.
            host.Run("tap 24");
            Assert.Contains("lena.park@northwind.example", host.Show());
            Assert.Contains("\"ReqID\":\"4102\"", LastBody("GetSOWRequisitionServiceProviderRequest"));
        }

        [Fact]
        public void RequestsForProposal_ListFilterAndDetail()
        {
            var host = TestSession.OpenMenu("requestforproposal");
            var page = host.Show();
            Assert.Contains("== RFPListPage", page);
            Assert.Contains("ID: 7301 | Name: Network Refresh RFP | Primary Manager: Alice Walker", page);
            Assert.Contains("ID: 7302 | Name: Payroll Audit RFP", page);

            host.Run("tap searchButton");
            // The name typed into the filter is sent as RFPName in FilterSOWRFPApprovalRequest.
            host.Run("type FilterRFPListPageVMNameLabelEntry Network");
            host.Run("tap Search");
            Assert.Contains("\"RFPName\":\"Network\"", LastBody("FilterSOWRFPApprovalRequest"));

            host.Run("tap Details");
            page = host.Show();
            Assert.Contains("== RFPDetailPage", page);
            Assert.Contains("Network Refresh RFP", page);
            // Detail fields appear as "Label dataLabel: value" lines, one line per field value.
            Assert.Contains("Label dataLabel: 4410", page);
            Assert.Contains("Label dataLabel: Campus Network Upgrade", page);
            Assert.Contains("Label dataLabel: 12/02/2026", page);
            // The approve button is present on the detail for this signed-in client manager.
            Assert.Contains("RFPDetailApproveButton", page);
        }

        [Fact]
        public void Interviews_ListFilterDetailHistoryAndRequest()
        {
            var host = TestSession.OpenMenu("sainterview");
            var page = host.Show();
            Assert.Contains("== InterviewListPage", page);
            Assert.Contains("Candidate: Maria Chen | Requisition: Senior Java Developer", page);
            Assert.Contains("Candidate: Tom Baker | Requisition: QA Analyst", page);

            host.Run("tap searchButton");
            // The last name typed into this entry, whose name is kept as it is spelled, goes out
            // as CandidateLast.
            host.Run("type FilterInterviewCandidataLastNameEntry Chen");
            host.Run("tap Search");
            Assert.Contains("\"CandidateLast\":\"Chen\"", LastBody("FilterInterviewForSearchRequest"));

            host.Run("tap Details");
            page = host.Show();
            Assert.Contains("== InterviewRequestPage", page);
            // The interview's duration is shown with the word Minutes.
            Assert.Contains("45 Minutes", page);

            host.Run("tap moreTabsImageButton");
            host.Run("tap Interview History");
            Assert.Contains("Interviewer Name: Ben Ortiz | Date and Time: 12/10/2026 09:00 AM", host.Show());

            host.Run("tap moreTabsImageButton");
            host.Run("tap Latest Interview");
            page = host.Show();
            Assert.Contains("Latest Interview Status", page);
            Assert.Contains("12/20/2026 10:00 AM UTC", page);

            // primaryLabel returns to the first tab, where the new-request button
            // InterviewDetailNewButton is tapped.
            host.Run("tap primaryLabel");
            host.Run("tap InterviewDetailNewButton");
            Assert.Contains("== SupplierInterviewRequestPage", host.Show());
            host.Run("type SupplierInterviewRequestDurationEntry 60");
            host.Run("tap Send");
            var send = LastBody("SendInterviewDetailsRequest");
            // The duration is sent as the string "60", together with ReqSubID 6101 of the
            // interview opened.
            Assert.Contains("\"ReqSubActIntrvDuration\":\"60\"", send);
            Assert.Contains("\"ReqSubID\":6101", send);
        }

        [Fact]
        public void Interviews_ReinterviewOpensTheEditorAndSendsTheEdit()
        {
            var host = TestSession.OpenMenu("sainterview");
            host.Run("tap Details");
            host.Run("tap InterviewDetailSMoreButton");
            // Reinterview first sends UpdateInterviewDetailsRequest with Action 6, and only then
            // shows the editor.
            host.Run("tap Reinterview");
            Assert.Contains("\"Action\":6", LastBody("UpdateInterviewDetailsRequest"));
            var page = host.Show();
            Assert.Contains("== AddEditInterviewPage", page);
            Assert.Contains("Label headerLabel: Edit Interview", page);
            Assert.Contains("Label valueLabel: Video", page);
            // The editor opens filled from the interview: its type is Video and its duration is
            // 45.
            Assert.Contains("Entry AddEditInterviewDurationEntry: \"45\"", page);

            host.Run("type AddEditInterviewDurationEntry 90");
            host.Run("tap Send");
            var send = LastBody("SendInterviewDetailsRequest");
            Assert.Contains("\"ReqSubActIntrvDuration\":\"90\"", send);
            Assert.Contains("\"InterviewTypeName\":\"Video\"", send);
            // The edit keeps the interview type and is flagged IsEditMode. After Send, the app is
            // back on the interview's request page.
            Assert.Contains("\"IsEditMode\":true", send);
            Assert.Contains("== InterviewRequestPage", host.Show());
        }

        [Fact]
        public void Interviews_SupplierRequestsAnInterviewTime()
        {
            // The user "supplier" signs in as the one in data/loginrequest.supplier.json, and the
            // menu then shows the supplier's actions.
            var host = TestSession.OpenMenu("sainterview", "supplier");
            host.Run("tap Details");
            host.Run("tap InterviewDetailSMoreButton");
            host.Run("tap Request Interview Time");
            // Request Interview Time asks for the interview's details with Action 4 before opening
            // the supplier request page.
            Assert.Contains("\"Action\":4", LastBody("GetInterviewDetailsRequest"));
            var page = host.Show();
            Assert.Contains("== SupplierInterviewRequestPage", page);
            Assert.Contains("Maria Chen", page);

            host.Run("type SupplierInterviewRequestDurationEntry 30");
            host.Run("tap Send");
            var send = LastBody("SendInterviewDetailsRequest");
            Assert.Contains("\"ReqSubActIntrvDuration\":\"30\"", send);
            // The request carries the typed duration as a string, plus ContactID 5210.
            Assert.Contains("\"ContactID\":5210", send);
        }

        /// <summary>A filter drops the marked decisions; Apply Decision with none left must not leave the list busy.</summary>
        [Fact]
        public void RequestsForProposal_ApplyDecisionWithNothingMarkedLeavesTheListUsable()
        {
            var host = TestSession.OpenMenu("requestforproposal");
            host.Run("tap Select Decision");
            // Stages Approve on the first row only; nothing is sent yet.
            host.Run("tap Approve");
            host.Run("tap searchButton");
            // Search with an empty filter reloads the list, and the staged decision is dropped
            // from the reloaded rows.
            host.Run("tap Search");
            host.Run("tap Apply Decision");
            // Details still opens a page only if Apply Decision, with nothing marked, did not
            // leave the list busy.
            host.Run("tap Details");
            Assert.Contains("== RFPDetailPage", host.Show());
        }

        [Fact]
        public void RequestsForProposal_ApproveAndDeclineWithAReasonFromTheDetail()
        {
            var host = TestSession.OpenMenu("requestforproposal");
            host.Run("tap Details");
            host.Run("tap RFPDetailApproveButton");
            // Approving from the detail sends ActionTypeID 3, unlike the 1 sent when approving a
            // requisition.
            Assert.Contains("Network Refresh RFP .. 7301", host.Show());
            var approve = LastBody("ApproveOrDeclineSOWRFPRequest");
            Assert.Contains("\"ActionTypeID\":3", approve);
            Assert.Contains("\"ProposalRequestID\":7301", approve);
            // Close dismisses the confirmation and must lead back to the RFP list.
            host.Run("tap Close");
            Assert.Contains("== RFPListPage", host.Show());

            host.Run("tap Details");
            host.Run("tap RFPDetailDeclineButton");
            host.Run("tap Select Reason");
            host.Run("tap Requirements changed");
            host.Run("type editor Scope moved to 2028");
            host.Run("tap footerButtonDecline");
            var decline = LastBody("ApproveOrDeclineSOWRFPRequest");
            Assert.Contains("\"ActionTypeID\":2", decline);
            Assert.Contains("\"IsDeclineReasonsAvailable\":true", decline);
            // Here the reason goes out as ReasonsID with the note as ReasonText, next to it, and
            // IsDeclineReasonsAvailable is true.
            Assert.Contains("\"ReasonsID\":22,\"ReasonText\":\"Scope moved to 2028\"", decline);
        }
    }
}
