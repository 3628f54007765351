// Engagement jobs from the app's start, through the host stand-in.
using System.Linq;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class EngagementTests
    {
        /// <summary>The left-menu entry asks first about the engagement awaiting review; Cancel opens the list.</summary>
        static Droid.AndroidHost OpenEngagements(string user = null)
        {
            // The user is passed on to OpenMenu as given, null included. Callers then work from
            // the list page that is left open once the question is cancelled.
            var host = TestSession.OpenMenu("viewengagement", user);
            host.Run("Cancel");
            return host;
        }

        [Fact]
        public void ViewEngagements_ListAndFilter()
        {
            // Show returns the text of the current page. Each assert matches an exact substring of
            // it, so a change to labels, separators or spacing on the page breaks these checks.
            var host = OpenEngagements();
            var page = host.Show();
            Assert.Contains("== ManageEngagementListPage", page);
            // The empty value after "Engagement:" leaves a double space before the next separator,
            // and the assert expects exactly that.
            Assert.Contains("Engagement ID: 8801 | Engagement:  | Data Platform Migration | Engagement Owner: Alice Walker", page);
            Assert.Contains("Engagement ID: 8802 | Engagement:  | Office Fit-out Phase 1", page);

            // searchButton opens a separate filter page. The text typed there reaches the server
            // as EngagementName once Search is tapped.
            host.Run("tap searchButton");
            Assert.Contains("== FilterManageEngagementsPage", host.Show());
            host.Run("type FilterManageEngagementsEngagementNameEntry Data");
            host.Run("tap Search");
            // LastBody gives the latest body received for the named operation, so this checks the
            // filter's own request and not an earlier list load.
            Assert.Contains("\"EngagementName\":\"Data\"", LastBody("FilterManagerEngagementListRequest"));
        }

        [Fact]
        public void SupplierEngagements_ListAndFilter()
        {
            // The "supplier" login routes the same menu entry to the supplier's list page, which
            // has its own row text and its own entry names.
            var host = TestSession.OpenMenu("viewengagement", "supplier");
            host.Run("Cancel");
            var page = host.Show();
            Assert.Contains("== SupplierManageEngagementListPage", page);
            Assert.Contains("Engagement ID: 8801 | Engagement: Data Platform Migration | Starts: 01/04/2027", page);
            Assert.Contains("Engagement ID: 8805 | Engagement: Security Operations Support", page);

            host.Run("tap searchButton");
            host.Run("type FilterSupplierManageEngagementsEngagementNameEntry Security");
            host.Run("tap Search");
            Assert.Contains("\"EngagementName\":\"Security\"", LastBody("FilterSupplierEngagementRequest"));

            // The supplier's own permission matrix lets the detail build its footer.
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            page = host.Show();
            Assert.Contains("== EngagementDetailsPage", page);
            Assert.Contains("Button EngagmentDetailsCancelButton: Cancel", page);

            // A failed vendor contact, then requisition type answer leaves the menu usable: the next tap opens the list.
            const string failed = "{\"ResultSuccess\":false,\"ResultMessages\":[{\"Message\":\"The service is not available.\"}]}";
            // The failure is set before OpenMenu so that the vendor contact lookup made on the way
            // in fails. The finally restores both answers even when an assert throws, because
            // later tests share the server.
            TestSession.Serve("GetVendorContactsByContactIDRequest", failed);
            try
            {
                host = TestSession.OpenMenu("viewengagement", "supplier");
                host.Run("Cancel");
                // Vendor contacts answer normally again, so only the requisition type lookup fails
                // when the menu entry is tried next.
                TestSession.Serve("GetVendorContactsByContactIDRequest");
                TestSession.Serve("GetRequisitionTypesRequest", failed);
                // "menu" opens the left menu. "Engagements#2" takes the second of the elements
                // labelled Engagements.
                host.Run("menu");
                host.Run("tap Engagements#2");
                // Run returns what the host printed for that step, here the alert carrying the
                // server's message. OK closes the alert before the menu is used again.
                Assert.Contains("The service is not available.", host.Run("Cancel"));
                host.Run("OK");
            }
            finally
            {
                TestSession.Serve("GetVendorContactsByContactIDRequest");
                TestSession.Serve("GetRequisitionTypesRequest");
            }
            // With both answers restored, the same steps must end on the list page, which shows
            // that the failures left the menu usable.
            host.Run("menu");
            host.Run("tap Engagements#2");
            host.Run("Cancel");
            Assert.Contains("== SupplierManageEngagementListPage", host.Show());

            // An empty requisition type list opens the list too.
            TestSession.Serve("GetRequisitionTypesRequest", "{\"ResultSuccess\":true,\"ResultMessages\":[],\"reqTypes\":[]}");
            try
            {
                // An empty reqTypes array is a success with nothing in it, and the flow must still
                // reach the list.
                host = TestSession.OpenMenu("viewengagement", "supplier");
                host.Run("Cancel");
                Assert.Contains("== SupplierManageEngagementListPage", host.Show());
            }
            finally
            {
                TestSession.Serve("GetRequisitionTypesRequest");
            }
        }

        [Fact]
        public void EngagementDetail_SummaryAndTabs()
        {
            var host = OpenEngagements();
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            var page = host.Show();
            Assert.Contains("== EngagementDetailsPage", page);
            Assert.Contains("Move the warehouse to the new platform", page);
            // The detail request carries 8801, the first row's id, because that row's arrow was
            // tapped.
            Assert.Contains("\"EngagementID\":8801", LastBody("GetSOWEngagementDetailsRequest"));

            (string Tab, string Shows)[] tabs =
            {
                ("Spend Summary", "Invoiced   $25,000.00"),
                ("Workers", "Worker: Priya Nair"),
                ("Engagement Owners", "Role: Financial Approver | Engagement Owner: Ben Ortiz"),
                ("Service Provider Contacts", "sam.lee@contoso.example"),
                ("Track Codes", "Track Code: CC-4410 | Track Code Name: Data Warehouse"),
                ("Custom Fields", "Data Classification"),
                ("Attachments", "File Name: Statement of Work.pdf"),
                ("Notes", "Note: Budget increase approved"),
                ("History", "Field Name: Approved Budget | New Value: $120,000.00"),
                ("Change Request", "Justification: Timeline extension"),
            };
            // The tabs sit behind the moreTabsImageButton sheet, so the sheet is opened again
            // before each tab. Tabs are visited in array order on the same detail page.
            foreach (var (tab, shows) in tabs)
            {
                host.Run("tap moreTabsImageButton");
                host.Run("tap " + tab);
                Assert.Contains(shows, host.Show());
            }

            // Approvals pages ten at a time (data: 12 in all); reaching the list's end, as a scroll does, brings the rest.
            host.Run("tap moreTabsImageButton");
            host.Run("tap Approvals");
            // With 12 approvals served ten at a time, Lena Park is in the last two, so she is
            // missing after the first load.
            Assert.DoesNotContain("Approver: Lena Park", host.Show());
            ScrollToTheEnd(host, "EngagementApprovalHistoryCollectionView");
            Assert.Contains("Approver: Lena Park", host.Show());
            // The second page asks from Offset 10, the number of rows already loaded; the
            // remaining 2 come back with it.
            Assert.Contains("\"Offset\":10", LastBody("GetSOWApproveEngagementHistoriesRequest"));

            var scan = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "signed-scope.pdf");
            System.IO.File.WriteAllText(scan, "scope");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Attachments");
            host.Run("tap Add Attachment");
            host.Run("type AddAttachmentDescriptionEntry Signed scope");
            // The variable is set only around the Attach File tap. The finally clears it, so later
            // picks in other tests return null, as a cancel does.
            System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", scan);
            try
            {
                host.Run("tap Attach File");
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("CALBENEX_PICK_FILE", null);
            }
            // Save sends the attachment with its description. Run's output must hold the success
            // alert, which OK then closes.
            Assert.Contains("Attachment uploaded", host.Run("tap Save"));
            host.Run("OK");

            // An attachment opens with its stored "Visible to Service Provider"; the save sends what the switch shows.
            Assert.Contains("Label: Visible to Service Provider\nSwitch: on", host.Run("tap EngagementAttachmentListPageAttchmentOpenCommand"));
            // The switch has no name, so it is found as the Switch whose grandparent Grid also
            // holds the "Visible to Service Provider" label. The tap turns it from on to off.
            host.Tap(s => s.Element is Xamarin.Forms.Switch && s.Element.Parent.Parent is Xamarin.Forms.Grid g
                && g.Children.Any(c => c is Xamarin.Forms.Label l && l.Text == "Visible to Service Provider"));
            host.Run("tap AttachmentDetailEditButton");
            // The update must carry false, the state the switch shows, rather than the stored
            // true. The fields are matched in this exact order.
            Assert.Contains("\"AttachmentID\":501,\"IsSowAttachment\":false,\"IsStatementOfWork\":true,\"VisibleByServiceProvider\":false", LastBody("UpdateAttachmentRequest"));
        }

        [Fact]
        public void UpdateServiceProviderContact_SendsThePickedContact()
        {
            var host = OpenEngagements();
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Service Provider Contacts");
            host.Run("tap Update");
            Assert.Contains("== UpdateServiceProviderContactPage", host.Show());
            // The dropdown lists the available contacts, and tapping the name picks that contact.
            host.Run("tap EngagementUpdateSPContactDropdown");
            host.Run("tap Rita Gomez");
            host.Run("tap Save");
            // 6121 is the id that goes with Rita Gomez, so this shows that the picked contact and
            // not the current one is sent.
            var update = LastBody("UpdateEngagementVendorContactIDRequest");
            Assert.Contains("\"EngagementID\":8801", update);
            Assert.Contains("\"VendorContactID\":6121", update);
        }

        /// <summary>
        /// This is the shared path to the modify page through the detail's More sheet. Opening the
        /// page sends SOWEngagementModifyRequest, which the next test checks.
        /// </summary>
        static Droid.AndroidHost OpenModifyEngagement()
        {
            var host = OpenEngagements();
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap EngagmentDetailsMoreButton");
            host.Run("tap Modify Engagement");
            return host;
        }

        [Fact]
        public void ModifyEngagement_NeedsAJustificationThenSendsThePickedApprover()
        {
            var host = OpenModifyEngagement();
            Assert.Contains("== ModifyEngagementPage", host.Show());
            Assert.Contains("\"EngagementID\":8801", LastBody("SOWEngagementModifyRequest"));
            // Submit with an empty justification is stopped by an alert. OK closes the alert so
            // that later taps reach the page.
            Assert.Contains("Justification is required.", host.Run("tap Submit"));
            host.Run("OK");

            host.Run("type ModifyEngagementJustificationForChangeEditor Timeline extension");
            // With no additional funds the expense cap check (data: cap 121000, budget 120000) still runs and stops the save.
            int sent = TestSession.Server.Received.Count;
            // The cap of 121000 is more than the budget of 120000 plus 0 additional funds, so the
            // check refuses the submit.
            Assert.Contains("cannot be more than the approved budget plus the additional funds requested", host.Run("tap Submit"));
            host.Run("OK");
            // SentSince(sent) holds only the requests received after the count taken above, so
            // this shows the refused submit sent no save.
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "SaveModifyEngagementRequest");
            // With 5000 more, the limit becomes 120000 + 5000 = 125000. That is at or above the
            // cap of 121000, so the next Submit passes the check.
            host.Run("type ModifyEngagementAdditionalFundRequestedEntry 5000");
            host.Run("tap ModifyEngagementApprovalManagerEntry");
            // The typed text ends in a literal backslash and n, not a newline character. The next
            // assert shows the search went out for "Ber" alone.
            host.Run("type Search Ber\\n");
            Assert.Contains("\"SearchText\":\"Ber\"", LastBody("AvailableClientManagersRequest"));
            // Picking the result shows the name in the field, and its id 4107 is later sent as
            // AdditionalApproverId.
            host.Run("tap Bernice Hale");
            Assert.Contains("valueLabel: Bernice Hale", host.Show());
            Assert.Contains("Your changes have been saved.", host.Run("tap Submit"));
            var save = LastBody("SaveModifyEngagementRequest");
            Assert.Contains("\"JustificationForChange\":\"Timeline extension\"", save);
            Assert.Contains("\"AdditionalApproverId\":4107", save);
            Assert.Contains("\"AdditionalFundRequested\":\"5000\"", save);
            // The expense cap change, left untouched, is none: the cap is not sent again as its own increase.
            Assert.Contains("\"ExpenseCap\":121000.00,\"AdditionalExpenseCap\":0.0,", save);
        }

        /// <summary>The server asks to confirm inserting the change request (data: SaveModifyEngagementRequest@AdditionalFundRequested=50000); OK resends it confirmed, and only an accepted resend is saved.</summary>
        [Fact]
        public void ChangeRequest_ConfirmedInsertIsResent()
        {
            var host = OpenModifyEngagement();
            host.Run("type ModifyEngagementJustificationForChangeEditor Scope change");
            host.Run("type ModifyEngagementAdditionalFundRequestedEntry 50000");
            // The server answers from this variant when the save body holds
            // "AdditionalFundRequested" with 50000, quoted or not. The other test's 5000 never
            // matches, because the pattern needs a comma or a brace right after the value.
            const string insertAnswer = "SaveModifyEngagementRequest@AdditionalFundRequested=50000";
            try
            {
                // A resent save the server still refuses shows its message and stays on the page.
                host.Run("tap Submit");
                // The first Submit gets the confirm question. The variant is then set to a
                // refusal, so the confirmed resend comes back with Succeeded false.
                TestSession.Serve(insertAnswer, "{\"ResultSuccess\":true,\"ResultMessages\":[],\"ModifyEngagementData\":{\"Succeeded\":false,\"DisplayMessage\":\"The change request could not be saved.\"}}");
                // The popup's OK resends the save. Only the refusal's message may appear, and the
                // success text must not.
                var refused = host.Run("tap ConfirmPopupOkButton");
                Assert.Contains("The change request could not be saved.", refused);
                Assert.DoesNotContain("Your changes have been saved.", refused);
                host.Run("OK");
                Assert.Contains("== ModifyEngagementPage", host.Show());

                // Serving the name alone brings back the variant's usual answer, so the next
                // Submit asks for confirmation again.
                TestSession.Serve(insertAnswer);
                host.Run("tap Submit");
                Assert.Contains("ConfirmPopupMessageLabel: This change request will be approved automatically. Continue?", host.Show());
                // The resend is answered with the plain save's data answer, so this time it is
                // accepted.
                TestSession.Serve(insertAnswer, System.IO.File.ReadAllText(System.IO.Path.Combine(TestSession.Data, "SaveModifyEngagementRequest.json")));
                Assert.Contains("Your changes have been saved.", host.Run("tap ConfirmPopupOkButton"));
            }
            finally
            {
                TestSession.Serve(insertAnswer);
            }
            // The last save is the confirmed resend. It carries the confirm flags together with
            // the justification typed earlier.
            var confirmed = LastBody("SaveModifyEngagementRequest");
            Assert.Contains("\"AutoApprovalConfirmed\":true", confirmed);
            Assert.Contains("\"IsFromConfirm\":true,\"ConfirmForMessage\":\"insertChangeRequest\"", confirmed);
            Assert.Contains("\"JustificationForChange\":\"Scope change\"", confirmed);
        }

        [Fact]
        public void CloseEngagement_NeedsAReasonThenSendsIt()
        {
            // A custom matrix that denies change requests (data: loginrequest.nochangerequest.json) keeps Modify Engagement out of the More sheet.
            var host = OpenEngagements("nochangerequest");
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap EngagmentDetailsMoreButton");
            Assert.DoesNotContain("Modify Engagement", host.Show());
            // Cancel Engagement asks first, and OK goes on to the close page.
            host.Run("tap Cancel Engagement");
            host.Run("OK");
            Assert.Contains("== CloseEngagementPage", host.Show());

            // With no reason picked, the app stops the submit with an alert.
            Assert.Contains("Please select a reason for closing the engagement.", host.Run("tap Submit"));
            host.Run("OK");
            host.Run("tap Engagement_CloseEngagement_CancelReasonName_Entry");
            host.Run("tap Work completed");
            host.Run("tap Submit");
            var close = LastBody("SubmitCloseEngagementRequest");
            Assert.Contains("\"EngagementId\":8801", close);
            Assert.Contains("\"CloseEngagementReason\":\"Work completed\"", close);
        }

        [Fact]
        public void ApproveEngagements_ApproveTheFirst()
        {
            // The approve entry opens its list directly, with no review question first.
            var host = TestSession.OpenMenu("approveengagement");
            var page = host.Show();
            Assert.Contains("== ApproveEngagementListPage", page);
            Assert.Contains("Help Desk Outsourcing | Change Request Date: 12/08/2026", page);
            Assert.Contains("Marketing Website Rebuild", page);

            host.Run("tap Select Decision");
            host.Run("tap Approve");
            host.Run("tap Apply Decision");
            var approve = LastBody("ApproveOrDeclineSOWEngagementRequest");
            // ActionTypeID is 1 for Approve here and 2 for Decline in the next test. Both act on
            // the first row: engagement 8803, change request 61.
            Assert.Contains("\"ActionTypeID\":1", approve);
            Assert.Contains("\"EngagementID\":8803", approve);
            Assert.Contains("\"EngagementChangeRequestID\":61", approve);

            // A custom matrix that denies engagements (data: loginrequest.noengagement.json) still lists Approve Engagements.
            host = TestSession.OpenMenu("approveengagement", "noengagement");
            Assert.Contains("== ApproveEngagementListPage", host.Show());
        }

        [Fact]
        public void ApproveEngagements_DeclineTheFirst()
        {
            var host = TestSession.OpenMenu("approveengagement");
            host.Run("tap Select Decision");
            host.Run("tap Decline");
            Assert.Contains("Justification: New support contract | Decline | Details", host.Show());
            host.Run("tap Apply Decision");
            // Decline ends in a popup naming the engagement, and the request is checked
            // afterwards.
            Assert.Contains("ApprovalPopupMessageLabel: Help Desk Outsourcing", host.Show());
            var decline = LastBody("ApproveOrDeclineSOWEngagementRequest");
            Assert.Contains("\"ActionTypeID\":2", decline);
            Assert.Contains("\"EngagementID\":8803", decline);
            Assert.Contains("\"EngagementChangeRequestID\":61", decline);
        }

        /// <summary>Two change requests of one engagement (data: FilterSOWEngagementForApprovalRequest@EngagementID=8803) are both listed.</summary>
        [Fact]
        public void ApproveEngagements_BothChangeRequestsOfOneEngagementAreListed()
        {
            var host = TestSession.OpenMenu("approveengagement");
            host.Run("tap searchButton");
            // The typed id must reach the filter body as EngagementID 8803 for the server to
            // choose the variant answer.
            host.Run("type FilterApproveEngagementsEngagementIdEntry 8803");
            host.Run("tap Search");
            var page = host.Show();
            Assert.Contains("Justification: New support contract", page);
            Assert.Contains("Justification: Weekend cover", page);
        }

        [Fact]
        public void ReviewEngagement_RateTheThreeQuestionsAndSend()
        {
            var host = TestSession.OpenMenu("viewengagement");
            // Here OK accepts the review question, which opens the review page instead of the
            // list.
            host.Run("OK");
            var page = host.Show();
            Assert.Contains("== EngagementReviewPage", page);
            Assert.Contains("EngagementReviewNameValueLabel: Data Platform Migration", page);
            Assert.Contains("Timeliness when completing deliverables", page);

            // Each question opens its detail page. The star tap must bring the app back to the
            // review page, because the next pass taps the next question there.
            foreach (var (question, stars) in new[] { ("EngagementReviewQualityContentView", "4"), ("EngagementReviewTimelinessContentView", "5"), ("EngagementReviewSelectionContentView", "3") })
            {
                host.Run("tap " + question);
                Assert.Contains("== EngagementReviewDetailPage", host.Show());
                // The star rows have no name or text: the N-th row of images gives N stars.
                host.Run("tap Tappable#" + stars);
            }
            Assert.Contains("== EngagementReviewPage", host.Show());
            host.Run("tap Send");
            // Send asks for confirmation, and Confirm sends the scores.
            host.Run("Confirm");
            var save = LastBody("SaveReviewScoreQuestionsRequest");
            // Questions 5, 6 and 7 take the quality, timeliness and selection ratings in that
            // order, each score sent as a string.
            Assert.Contains("\"ReviewScoreQuestionID\":5,\"ScoreNumeric\":\"4\"", save);
            Assert.Contains("\"ReviewScoreQuestionID\":6,\"ScoreNumeric\":\"5\"", save);
            Assert.Contains("\"ReviewScoreQuestionID\":7,\"ScoreNumeric\":\"3\"", save);
        }

        [Fact]
        public void Reviews_ShowTheSuppliersScoresAndSaveTheVisibility()
        {
            // The supplier's reviews page shows counts taken from the data: 3 engagements and 6
            // review scores.
            var host = TestSession.OpenMenu("reviewratings", "supplier");
            var page = host.Show();
            Assert.Contains("== ReviewsPage", page);
            Assert.Contains("DossierReviewsEngagementCountValueLabel: 3", page);
            Assert.Contains("DossierReviewsReviewScoreCountLabel: 6", page);

            // Tapping the switch saves at once. Its data value is on, so the request carries
            // false.
            Assert.Contains("Review settings saved", host.Run("tap DossierReviewsVisibletoCustomersSwitch"));
            Assert.Contains("\"ManagersViewEngagementStarRating\":false", LastBody("UpdateGlobalSupplierCompanyProfileSettingsRequest"));
        }
    }
}
