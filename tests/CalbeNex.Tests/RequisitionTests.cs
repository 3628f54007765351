// Requisition jobs from the app's start, through the host stand-in.
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    /// <summary>
    /// Shares the "Forms" collection, so these tests run one after another with the project tests
    /// against the same session server.
    /// </summary>
    [Collection("Forms")]
    public class RequisitionTests
    {
        /// <summary>
        /// Opens the open requisitions list and checks its two rows and the ContactID 5210 in its
        /// filter request. It then checks the filter form, a failing vendor contacts answer, a
        /// failing requisition types answer and an empty type list.
        /// </summary>
        [Fact]
        public void OpenRequisitions_ListTheSuppliersRequisitions()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            var page = host.Show();

            Assert.Contains("== ViewOpenRequisitionPage", page);
            Assert.Contains("Requisition ID: 1201 | Requisition: Senior Java Developer", page);
            Assert.Contains("Requisition ID: 1202 | Requisition: Business Analyst", page);
            // Searches the whole Received list rather than counting from a mark, because the
            // filter request can be sent while the menu is still opening.
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "FilterOpenRequisitionsRequest" && r.Body.Contains("\"ContactID\":5210"));

            // The filter's text entries sit in row 1 of their groups, under their labels.
            host.Run("tap searchButton");
            var idLabel = Droid.PageText.Of(host.TopPage, host.Popups).Items.First(s => s.Name == "FilterViewOpenRequisitionIdLabel").Element;
            // The same layout rule as the project filter: some TelnotraEntry must sit in row 1 of
            // the grid that holds the ID label.
            Assert.Contains(((Xamarin.Forms.Grid)idLabel.Parent).Children, c => c is Controls.TelnotraEntry && Xamarin.Forms.Grid.GetRow(c) == 1);
            host.Run("type FilterViewOpenRequisitionTargetRateEntry 80");
            host.Run("tap Search");
            // The rate is typed as text and goes out as the quoted string "80". LastBody reads a
            // FilterOpenRequisitionsRequest body with no mark taken first.
            Assert.Contains("\"TargetRate\":\"80\"", TestSession.LastBody("FilterOpenRequisitionsRequest"));

            // A failed vendor contact, then requisition type answer leaves the menu usable: the next tap opens the list.
            const string failed = "{\"ResultSuccess\":false,\"ResultMessages\":[{\"Message\":\"The service is not available.\"}]}";
            // Serve with a body sets this operation's answer; Serve with only the operation name
            // is used to undo the override, as in the finally block.
            TestSession.Serve("GetVendorContactsByContactIDRequest", failed);
            try
            {
                // The vendor contacts call fails while the menu opens. Contacts are then given
                // their normal answer back and requisition types are made to fail before the menu
                // is used again.
                host = TestSession.OpenMenu("viewopenrequisition", "supplier");
                TestSession.Serve("GetVendorContactsByContactIDRequest");
                TestSession.Serve("GetRequisitionTypesRequest", failed);
                host.Run("menu");
                // The requisition types failure appears when Manage Submissions is tapped, and OK
                // dismisses it.
                Assert.Contains("The service is not available.", host.Run("tap Manage Submissions"));
                host.Run("OK");
            }
            finally
            {
                // The finally block restores both operations even when an assert throws, so later
                // tests in the shared session do not get failing answers.
                TestSession.Serve("GetVendorContactsByContactIDRequest");
                TestSession.Serve("GetRequisitionTypesRequest");
            }
            // With both answers restored, the same menu entry opens the list, which shows that the
            // earlier failures left the menu usable.
            host.Run("menu");
            host.Run("tap Manage Submissions");
            Assert.Contains("== ViewOpenRequisitionPage", host.Show());

            // An empty requisition type list opens the list too.
            TestSession.Serve("GetRequisitionTypesRequest", "{\"ResultSuccess\":true,\"ResultMessages\":[],\"reqTypes\":[]}");
            try
            {
                host = TestSession.OpenMenu("viewopenrequisition", "supplier");
                Assert.Contains("== ViewOpenRequisitionPage", host.Show());
            }
            finally
            {
                // Restores the normal requisition types answer whatever happened inside the try.
                TestSession.Serve("GetRequisitionTypesRequest");
            }
        }

        /// <summary>
        /// Details shows the requisition name with its ID in brackets and its date range, and its
        /// summary request names requisition 1201. The Certifications tab is then paged, and the
        /// candidates open from the detail.
        /// </summary>
        [Fact]
        public void OpenRequisitionDetail_ShowsTheSummaryAndTheCandidates()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            int sent = TestSession.Server.Received.Count;

            var page = host.Run("tap Details");
            Assert.Contains("Senior Java Developer (1201)", page);
            Assert.Contains("01/04/2027 - 12/31/2027", page);
            Assert.Contains(SentSince(sent), r => r.Operation == "GetRequisitionSummaryForSupplierRequest" && r.Body.Contains("\"RequisitionID\":1201"));

            // Twelve certifications: scrolling to the end of the first ten shows the last two.
            host.Run("tap moreTabsImageButton");
            host.Run("tap Certifications");
            Assert.Contains("Certification Name: CompTIA Security+", host.Show());
            sent = TestSession.Server.Received.Count;
            ScrollToTheEnd(host);
            Assert.Contains("Certification Name: Red Hat Engineer", host.Show());
            // The second request's OffSet of 10 shows that the last two certifications came from a
            // new page and not from the first answer.
            Assert.Contains("\"OffSet\":10", Sent(sent, "GetRequisitionCertificationsForSupplierRequest").Body);

            // View All Candidates is tapped while the Certifications tab is still showing, and it
            // still opens the candidate list.
            page = host.Run("tap View All Candidates");
            Assert.Contains("Name: John Carter", page);
            Assert.Contains("Name: Priya Nair", page);
        }

        /// <summary>
        /// RequisitionDetailCompareButton opens the matching candidates list; Details on a
        /// candidate then shows its summary, and the Resume tab shows the resume text.
        /// </summary>
        [Fact]
        public void MatchingCandidates_ListThem_AndACandidateShowsDetailAndResume()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            host.Run("tap Details");
            var page = host.Run("tap RequisitionDetailCompareButton");
            Assert.Contains("Name: John Carter | Date Available: 01/02/2027", page);
            Assert.Contains("Name: Priya Nair", page);

            page = host.Run("tap Details");
            Assert.Contains("Ten years of Java and Spring.", page);
            host.Run("tap moreTabsImageButton");
            Assert.Contains("John Carter - Senior Java Developer, 10 years.", host.Run("tap Resume"));
        }

        /// <summary>
        /// Submit opens the submission form for a candidate. The typed rate goes out as BillRate,
        /// the string "82.50", with ReqCandID 9001, the attachment's ActualFileName and a
        /// LoggedonUser object.
        /// </summary>
        [Fact]
        public void SubmitCandidate_SendsThePriceAndTheAssignedAttachment()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            host.Run("tap Details");
            host.Run("tap View All Candidates");
            var page = host.Run("tap Submit");
            Assert.Contains("Label valueLabel: Sam Ortiz", page);
            int sent = TestSession.Server.Received.Count;

            host.Run("type OpenRequisitionCandidateSupplierRateEntry 82.50");
            // The save tap must return the confirmation message, and OK dismisses it before the
            // request is checked.
            Assert.Contains("The candidate has been submitted.", host.Run("tap SubmitCandidateDetailSaveButton"));
            host.Run("OK");
            // Assert.Single fails when more than one submit request followed the mark, so it also
            // catches a second submit sent by the save and the OK together.
            var submit = Assert.Single(SentSince(sent), r => r.Operation == "SubmitCandidateToRequisitionRequest");
            Assert.Contains("\"ReqCandID\":9001", submit.Body);
            Assert.Contains("\"BillRate\":\"82.50\"", submit.Body);
            Assert.Contains("\"ActualFileName\":\"john_carter_resume.pdf\"", submit.Body);
            Assert.Contains("\"LoggedonUser\":{", submit.Body);
        }

        /// <summary>
        /// Withdraw is refused without a comment and sends nothing; with a reason and a comment it
        /// sends one request for submission 7010, and a second withdraw then targets submission
        /// 7012.
        /// </summary>
        [Fact]
        public void WithdrawCandidate_IsRefusedWithoutAComment_AndSendsTheReason()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            host.Run("tap Details");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Submissions");
            Assert.Contains("Name: Mark Lee | Submit Date: 12/02/2026 | Status: Submitted", host.Show());
            int sent = TestSession.Server.Received.Count;

            host.Run("tap Withdraw Candidate");
            Assert.Contains("Please enter a comment.", host.Run("tap ReasonPopupFooterSubmitButton"));
            host.Run("OK");
            // Checks the requests since the mark, so it shows that the refused tap sent no
            // withdraw request.
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "WithdrawCandidateFromRequisitionRequest");

            host.Run("tap Withdraw Candidate");
            host.Run("tap ReasonPopupReasonDropdownEntry");
            host.Run("tap Accepted another offer");
            // A picked reason leaves the other reasons in the list.
            Assert.Contains("Candidate no longer available", host.Run("tap ReasonPopupReasonDropdownEntry"));
            // Picks the same reason again, which also closes the reopened list.
            host.Run("tap Accepted another offer");
            host.Run("type editor Took a permanent role");
            host.Run("tap ReasonPopupFooterSubmitButton");
            host.Run("OK");
            // The mark still dates from before the refused tap, so Single also confirms that the
            // refusal added no request.
            var withdraw = Assert.Single(SentSince(sent), r => r.Operation == "WithdrawCandidateFromRequisitionRequest");
            // The picked reason goes out as StatusChangeID 32, the typed comment as
            // StatusReasonComment, and the submission as ReqSubID 7010.
            Assert.Contains("\"StatusChangeID\":32,\"StatusReasonComment\":\"Took a permanent role\",\"ReqSubID\":7010", withdraw.Body);

            // The same candidate's later submission, now the only one offering Withdraw, is withdrawn by its own ID.
            sent = TestSession.Server.Received.Count;
            // No reason is picked this time: only a comment is typed, and the popup still submits.
            host.Run("tap Withdraw Candidate");
            host.Run("type editor Submitted twice");
            host.Run("tap ReasonPopupFooterSubmitButton");
            host.Run("OK");
            Assert.Contains("\"ReqSubID\":7012", Sent(sent, "WithdrawCandidateFromRequisitionRequest").Body);
        }

        /// <summary>
        /// The resume request pairs the candidate with a submission, so the same candidate, 9010,
        /// asks for one resume under submission 7010 and another under 7012.
        /// </summary>
        [Fact]
        public void SubmissionResume_AsksForTheResumeOfThatSubmission()
        {
            var host = TestSession.OpenMenu("viewopenrequisition", "supplier");
            host.Run("tap Details");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Submissions");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap View Resume");
            Assert.Contains("\"CandidateID\":9010,\"ReqSubID\":7010", Sent(sent, "GetSubmittalResumeRequest").Body);

            // The same candidate's later submission asks for its own resume.
            host.Run("back");
            sent = TestSession.Server.Received.Count;
            // back returns to the submissions list, and the #3 suffix picks another of the View
            // Resume buttons that share the name.
            host.Run("tap View Resume#3");
            Assert.Contains("\"CandidateID\":9010,\"ReqSubID\":7012", Sent(sent, "GetSubmittalResumeRequest").Body);
        }

        [Fact]
        public void ManageSubmissions_ListTheRequisitionsWithTheirSubmits()
        {
            // Opens the submissions approval list and checks the rendered names and the Submits
            // count as text.
            var page = TestSession.OpenMenu("submissionsapproval").Show();

            Assert.Contains("== ManageSubmissionPage", page);
            Assert.Contains("Network Engineer", page);
            Assert.Contains("QA Analyst", page);
            Assert.Contains("Submits: 3", page);
        }

        /// <summary>
        /// The submittals filter sends RequisitionID 2301 with the typed name. A candidate's
        /// decline then sends the picked reason and the note, returns to the submittals list and
        /// asks for it again.
        /// </summary>
        [Fact]
        public void ManageSubmittals_ListTheCandidates_AndTheFilterSendsTheName()
        {
            var host = TestSession.OpenMenu("submissionsapproval");
            var page = host.Run("tap Compare Candidates");
            Assert.Contains("Candidate: John Carter | Submitted: 12/01/2026 | Submission Status: Submitted", page);
            Assert.Contains("Candidate: Priya Nair", page);
            int sent = TestSession.Server.Received.Count;

            host.Run("tap searchButton");
            host.Run("type FilterManageSubmittalsListNameEntry Priya");
            host.Run("tap FilterCommonSearchButton");
            Assert.Contains(SentSince(sent), r => r.Operation == "FilterRequisitionSubmittalsRequest" && r.Body.Contains("\"RequisitionID\":2301") && r.Body.Contains("\"Name\":\"Priya\""));

            Assert.Contains("Ten years of Java and Spring.", host.Run("tap Details"));
            // The candidate details request ties candidate 9001 to client 310 and requisition
            // 2301.
            Assert.Contains("\"ReqCandID\":9001,\"ClientID\":310,\"ReqID\":2301", LastBody("GetCandidateDetailsRequest"));
            host.Run("tap More");
            host.Run("tap Decline");
            host.Run("tap ReasonPopupReasonDropdownEntry");
            host.Run("tap Skills do not match");
            host.Run("type editor No Cisco certification");
            sent = TestSession.Server.Received.Count;
            // The submit tap must land back on ManageSubmittalsListContentPage, and the check
            // after the decline asserts that the list was asked for again after the mark.
            Assert.Contains("== ManageSubmittalsListContentPage", host.Run("tap ReasonPopupFooterSubmitButton"));
            // The picked reason goes out as DeclineReasonID 32 and the typed note as
            // DeclineReason, with submission 7001 and candidate 9001.
            Assert.Contains("\"ReqSubID\":7001,\"ReqCandID\":9001,\"DeclineReasonID\":32,\"DeclineReason\":\"No Cisco certification\"", Sent(sent, "DeclineCandidateRequest").Body);
            Assert.Contains(SentSince(sent), r => r.Operation == "FilterRequisitionSubmittalsRequest");
        }

        /// <summary>
        /// Approves the picked row with ActionID 3 for requisition 2301. Closing the popup reloads
        /// the list, and Details must still open a requisition.
        /// </summary>
        [Fact]
        public void ApproveSARequisition_SendsTheApprovalOfThePickedRow()
        {
            var host = TestSession.OpenMenu("saapprovallist");
            Assert.Contains("Network Engineer | Business Unit:  | IT North", host.Show());
            int sent = TestSession.Server.Received.Count;

            host.Run("tap Select Decision");
            host.Run("tap Approve");
            host.Run("tap Apply Decision");

            var approval = Assert.Single(SentSince(sent), r => r.Operation == "ApproveOrDeclineRequisitionRequest");
            Assert.Contains("\"ActionID\":3", approval.Body);
            Assert.Contains("\"RequisitionID\":2301", approval.Body);

            sent = TestSession.Server.Received.Count;
            host.Run("tap ApprovalPopupFooterCloseButton");
            // This request spells the field Offset, while the certification and history requests
            // spell it OffSet; Contains is case-sensitive, so each assert uses its own request's
            // spelling. Offset 0 means the reload starts from the first page.
            Assert.Contains("\"Offset\":0", Sent(sent, "FilterRequisitionsRequest").Body);
            Assert.Contains("== RequisitionDetailPage", host.Run("tap Details"));
        }

        /// <summary>
        /// A decline with no reason shows the required-fields message and sends nothing. With a
        /// reason and a note, exactly one request goes out since the mark taken before the first
        /// attempt.
        /// </summary>
        [Fact]
        public void DeclineSARequisition_SendsTheReasonAndNote_AndIsRefusedWithoutAReason()
        {
            var host = TestSession.OpenMenu("saapprovallist");
            int sent = TestSession.Server.Received.Count;
            host.Run("tap Select Decision");
            host.Run("tap Decline");
            host.Run("tap Apply Decision");

            host.Run("tap footerButtonDecline");
            Assert.Contains("Please fill in all required fields.", host.Show());
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "ApproveOrDeclineRequisitionRequest");

            host.Run("tap Select Reason");
            host.Run("tap Position on hold");
            host.Run("type editor Budget moved to Q3");
            host.Run("tap footerButtonDecline");
            var decline = Assert.Single(SentSince(sent), r => r.Operation == "ApproveOrDeclineRequisitionRequest");
            Assert.Contains("\"ActionID\":4", decline.Body);
            // The reason picked from the list goes out as DeclineReasonID 12, and the typed note
            // as ReasonNotes.
            Assert.Contains("\"DeclineReasonID\":12", decline.Body);
            Assert.Contains("\"ReasonNotes\":\"Budget moved to Q3\"", decline.Body);
        }

        /// <summary>
        /// Picks a recipient from the approver list and types a question. The request carries the
        /// question with ProjectID 311, and ApprovalStepID 801 with the picked recipient.
        /// </summary>
        [Fact]
        public void NeedMoreInformation_SendsTheQuestionToThePickedApprover()
        {
            var host = TestSession.OpenMenu("approveprojects");
            host.Run("tap Details");
            host.Run("tap secondaryLabel");
            host.Run("tap ProjectsNeedMoreInformation_Recipient_Entry");
            Assert.Contains("- Brian Cole", host.Show());
            host.Run("tap Maria Lopez");
            host.Run("type editor What is the go-live date?");
            int sent = TestSession.Server.Received.Count;

            Assert.Contains("Your request for more information has been sent.", host.Run("tap Send"));
            var nmi = Assert.Single(SentSince(sent), r => r.Operation == "NeedMoreInformationRequest");
            Assert.Contains("\"NeedMoreInfoText\":\"What is the go-live date?\",\"ProjectID\":311", nmi.Body);
            // RecipientNMIEmail holds the recipient's name exactly as it was picked from the list.
            Assert.Contains("\"ApprovalStepID\":801,\"RecipientNMIEmail\":\"Maria Lopez\"", nmi.Body);
        }

        /// <summary>
        /// The typed text fields go out as strings, and the status picked from the list goes out as
        /// the number 3.
        /// </summary>
        [Fact]
        public void ManageSubmissions_TheFilterSendsTheNameHiringManagerAndStatus()
        {
            var host = TestSession.OpenMenu("submissionsapproval");
            host.Run("tap searchButton");
            host.Run("type FilterManageSubmissionRequisitionNameEntry Network");
            host.Run("type FilterManageSubmissionHiringManagerEntry Walker");
            host.Run("tap FilterManageSubmissionStatusTextEntry");
            host.Run("tap Under Review");
            int sent = TestSession.Server.Received.Count;

            Assert.Contains("== ManageSubmissionPage", host.Run("tap FilterCommonSearchButton"));
            var filter = Assert.Single(SentSince(sent), r => r.Operation == "FilterRequisitionsRequest");
            Assert.Contains("\"ReqName\":\"Network\"", filter.Body);
            Assert.Contains("\"HiringManager\":\"Walker\"", filter.Body);
            Assert.Contains("\"Status\":3", filter.Body);
        }

        /// <summary>
        /// Checks the requisition detail's summary and then its Managers, Attachments and Pricing
        /// tabs. Of the tabs, only Attachments is checked for its request, which names requisition
        /// 2301.
        /// </summary>
        [Fact]
        public void RequisitionDetail_ShowsTheSummaryTheAssignedManagersAndTheAttachments()
        {
            var host = TestSession.OpenMenu("submissionsapproval");
            var page = host.Run("tap Details");
            Assert.Contains("Label RequisitonDetailStatusValueLabel: Open", page);
            Assert.Contains("Label _valueLabel: 12/31/2027", page);

            host.Run("tap moreTabsImageButton");
            host.Run("tap Managers");
            page = host.Show();
            Assert.Contains("Manager: Alice Walker | Division:  | Role: Primary Manager | Visible to Suppliers: Yes | Active: Yes", page);
            Assert.Contains("Manager: Ben Ortiz | Division:  | Role: Financial Approver | Visible to Suppliers: No", page);

            host.Run("tap moreTabsImageButton");
            host.Run("tap Attachments");
            page = host.Show();
            Assert.Contains("File Name: network_engineer_jd.pdf | Uploaded By: Alice Walker", page);
            Assert.Contains("File Name: site_access_policy.docx | Uploaded By: Ben Ortiz", page);
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "GetRequisitionAttachmentsRequest" && r.Body.Contains("\"RequisitionID\":2301"));

            host.Run("tap moreTabsImageButton");
            host.Run("tap Pricing");
            page = host.Show();
            Assert.Contains("Label _valueLabel: USD", page);
            Assert.Contains("Label _valueLabel: Hourly", page);
        }

        /// <summary>
        /// Opens the submission history of submission 6101 from the interview list and pages it.
        /// The regex check proves that adding the next page does not repeat rows from the first.
        /// </summary>
        [Fact]
        public void SubmissionHistory_ListsTheSubmissionsStatusChanges()
        {
            var host = TestSession.OpenMenu("sainterview");
            host.Run("tap Details");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Submission History");
            var page = host.Show();
            Assert.Contains("Prior Status: Submitted | New Status: Interview Requested | Updated By: Alice Walker | Updated On: 12/05/2026", page);
            Assert.Contains("New Status: Interview Scheduled | Updated By: Ben Ortiz", page);
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "GetSubmissionHistoryRequest" && r.Body.Contains("\"ReqSubID\":6101"));

            // Scrolling to the end of the first ten asks for the next page and adds it once.
            int sent = TestSession.Server.Received.Count;
            ScrollToTheEnd(host);
            page = host.Show();
            Assert.Contains("New Status: Onboarding | Updated By: Ben Ortiz", page);
            // Counts the first page's first row in the rendered text; exactly one match means the
            // next page was appended once. The trailing space limits the match to a field followed
            // by the " |" separator.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(page, "New Status: Interview Requested "));
            Assert.Contains("\"OffSet\":10", Sent(sent, "GetSubmissionHistoryRequest").Body);
        }

        /// <summary>
        /// Taps the Label whose text is "Compare" and whose BindingContext is the
        /// RequisitionSubmittal row for the named candidate; Tap's result must not be null.
        /// </summary>
        static void TickForComparison(Droid.AndroidHost host, string candidate) =>
            Assert.NotNull(host.Tap(s => s.Element is Xamarin.Forms.Label label && label.Text == "Compare"
                && label.BindingContext is Models.RequisitionSubmittal row && row.Name == candidate));

        /// <summary>
        /// With one candidate ticked, the compare button is refused. With two ticked, the compare
        /// request sends both submissions and the page shows both scores; the score label then asks
        /// for candidate 9001's competencies.
        /// </summary>
        [Fact]
        public void CompareCandidates_RefusesOneTicked_ComparesTwoAndOpensAScore()
        {
            var host = TestSession.OpenMenu("submissionsapproval");
            host.Run("tap Compare Candidates");
            TickForComparison(host, "Priya Nair");
            Assert.Contains("Select at least 2 candidates to compare.", host.Run("tap SubmittalsListPageCompareCandidateButton"));
            host.Run("OK");

            TickForComparison(host, "John Carter");
            int sent = TestSession.Server.Received.Count;
            var page = host.Run("tap SubmittalsListPageCompareCandidateButton");
            Assert.Contains("== CompareCandidatePage", page);
            Assert.Contains("Candidate: John Carter | Submission Status: Submitted | Agreement: Acme Staffing | Candidate Score: 87%", page);
            Assert.Contains("Candidate: Priya Nair | Submission Status: Under Review | Agreement: Beta Talent | Candidate Score: 91%", page);
            var compare = Assert.Single(SentSince(sent), r => r.Operation == "GetCandidatesCompareRequest");
            // The expected text fixes the IDs in the order 7001 then 7002, whatever order the
            // candidates were ticked in.
            Assert.Contains("\"ReqID\":2301,\"ReqSubIDs\":[7001,7002]", compare.Body);

            page = host.Run("tap CompareCandidateViewScoreLabel");
            Assert.Contains("Competency: Cisco Routing | Required: Yes | Minimum Years of Experience: 3", page);
            Assert.Contains("Competency: Firewall Management", page);
            // SentSince still counts from before the compare tap, so this check matches a
            // competencies request sent after either tap.
            Assert.Contains(SentSince(sent), r => r.Operation == "GetCandidateCompetenciesForCandidateScoreRequest" && r.Body.Contains("\"ReqID\":2301,\"ReqCandID\":9001"));
        }

        [Fact]
        public void OfferLetter_TheLastEnrollmentStepShowsTheProjectAndDownloadsTheLetter()
        {
            var host = TestSession.OpenMenu("enrollment", "resource");
            var page = host.Show();
            // Taps Next until the offer letter button appears, at most eleven times (step runs
            // from 1 to 11). If the button never appears, the loop simply ends and the asserts
            // below fail.
            for (int step = 1; step < 12 && !page.Contains("OfferLetterDownloadButton"); step++)
            {
                host.Run("tap BaseEnrollmentNextButton");
                page = host.Show();
            }
            Assert.Contains("Label dataLabel: Data Center Move", page);
            Assert.Contains("Label dataLabel: $85.00/hr", page);
            Assert.Contains("Button OfferLetterDownloadButton: Download Offer Letter", page);
            int sent = TestSession.Server.Received.Count;

            host.Run("tap OfferLetterDownloadButton");
            var download = Assert.Single(SentSince(sent), r => r.Operation == "ResourceDocumentDownloadRequest");
            Assert.Contains("\"DocId\":821", download.Body);
            // The download asks for document 821 with IsSigned 1.
            Assert.Contains("\"IsSigned\":1", download.Body);
        }
    }
}
