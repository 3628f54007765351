// Message center, notifications, security, contact us and settings jobs.
using System;
using System.IO;
using System.Linq;
using CalbeNex.Droid;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so the tests in Forms take turns
    /// with TestSession's shared server and its list of received requests.
    /// </summary>
    [Collection("Forms")]
    public class MessagesSettingsTests
    {
        [Fact]
        public void MessageCenter_ListsTheMessages_AndTheUnreadFilterAsksForUnread()
        {
            // OpenMenu opens a side-menu entry; called with one argument here, while the supplier
            // tests pass "supplier" as a second argument.
            var host = TestSession.OpenMenu("Message Center");
            var page = host.Show();

            // Each shown page starts with a "== " line naming the page type, so checking it first
            // confirms the navigation before any content is checked.
            Assert.Contains("== MessageCenterListPage", page);
            Assert.Contains("Interview scheduled | 12/10/2026 | Type: Candidate Update", page);
            Assert.Contains("Timesheet reminder", page);
            // The request count taken here marks a point, and SentSince(sent) looks only at
            // requests after it, so requests made while the page opened can't satisfy the checks
            // below.
            int sent = TestSession.Server.Received.Count;

            host.Run("tap MessageCenterListUnreadButton");
            // The match is on the serialized JSON text, so the key spelling, the lower-case false
            // and the missing space after the colon must all match exactly.
            Assert.Contains(SentSince(sent), r => r.Operation == "FilterMessageCenterDataRequest" && r.Body.Contains("\"IsRead\":false"));

            // The search filter lists the candidates and sort columns the server gives and searches by those picked.
            host.Run("tap searchButton");
            // Tapping an entry opens its picker, and the next tap on an item's shown text chooses
            // that item.
            host.Run("tap FilterMessageCenterCandidateNameEntry");
            host.Run("tap John Carter");
            // The sort picker on this page is reached through an entry named
            // FilterApproveAdjustmentSortByEntry.
            host.Run("tap FilterApproveAdjustmentSortByEntry");
            host.Run("tap Subject");
            host.Run("tap FilterCommonSearchButton");
            // Both picks must reach the filter request sent by the search button, not only the
            // earlier unread filter.
            Assert.Contains("\"SortColumnName\":\"Subject\"", LastBody("FilterMessageCenterDataRequest"));
            Assert.Contains("\"CandidateName\":\"John Carter\"", LastBody("FilterMessageCenterDataRequest"));
        }

        [Fact]
        public void MessageCenter_ReadingAMessageMarksItRead_AndAReplySendsTheText()
        {
            var host = TestSession.OpenMenu("Message Center");
            int sent = TestSession.Server.Received.Count;

            // Tapping View opens the message with mapping ID 401, and opening it sends the
            // mark-read request.
            var page = host.Run("tap View");
            Assert.Contains("The interview is on Monday at 10:00.", page);
            Assert.Contains(SentSince(sent), r => r.Operation == "MarkReadInAppMessageRequest" && r.Body.Contains("\"MessageCenterContactMappingID\":401"));

            host.Run("tap MessageCenterDetailReplyButton");
            host.Run("type _editor Monday at 10 works for us.");
            host.Run("tap MessageCenterReplySendButton");
            // Assert.Single fails if the reply is sent more than once, as well as if it is never
            // sent.
            var reply = Assert.Single(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest");
            Assert.Contains("\"MessageBody\":\"Monday at 10 works for us.\"", reply.Body);
            // IsFromReply true is what tells this save apart from a new message, which uses the
            // same SaveInAppMessageRequest operation.
            Assert.Contains("\"IsFromReply\":true", reply.Body);
        }

        [Fact]
        public void NewMessage_IsRefusedEmpty_AndSendsTheChosenTypeAndText()
        {
            var host = TestSession.OpenMenu("Message Center");
            host.Run("tap New Message");
            // Opening the form sends CreateNewInAppMessageRequest; the check only confirms that
            // its body holds a LoggedonUser object.
            Assert.Contains("\"LoggedonUser\":{", LastBody("CreateNewInAppMessageRequest"));
            int sent = TestSession.Server.Received.Count;

            // With no type, candidate or text, the form shows the required-fields message and
            // sends no save.
            host.Run("tap secondaryButton");
            Assert.Contains("Please fill in all required fields.", host.Show());
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest");

            host.Run("tap NewMessageMessageTypeEntry");
            host.Run("tap Candidate Update");
            host.Run("tap NewMessageMessageCandidateResourceEntry");
            // Candidates are listed as name followed by a number in parentheses, and the tap must
            // match that whole text.
            host.Run("tap John Carter (1201)");
            host.Run("type _editor Please confirm the start date.");
            host.Run("tap secondaryButton");
            var message = Assert.Single(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest");
            // The shown type name is mapped to its ID in the served data, 4 for "Candidate
            // Update", so the save carries the ID and not the text.
            Assert.Contains("\"MessageTypesID\":4", message.Body);
            Assert.Contains("\"MessageBody\":\"Please confirm the start date.\"", message.Body);
        }

        [Fact]
        public void Notifications_ShowTheSuppressionNotice()
        {
            // Opened as the supplier, the notification list shows the suppression notice for that
            // user's e-mail.
            var page = TestSession.OpenMenu("Notifications", "supplier").Show();

            Assert.Contains("== NotificationListPage", page);
            Assert.Contains("E-mails to sam.ortiz@example.com are suppressed", page);
        }

        [Fact]
        public void EmailSuppression_ShowsStatusAndReason()
        {
            // "EmailSupress" is the menu key exactly as the app names it.
            var page = TestSession.OpenMenu("EmailSupress", "supplier").Show();

            Assert.Contains("== EmailSupressedPage", page);
            Assert.Contains("Suppressed", page);
            Assert.Contains("Hard bounce", page);
        }

        [Fact]
        public void Security_SetsTheQuestion_AndChangesThePasswordOnlyWhenBothMatch()
        {
            var host = TestSession.OpenMenu("security");
            // The loaded security settings fill in the current question on opening.
            Assert.Contains("Label valueLabel: What was the name of your first pet?", host.Show());
            int sent = TestSession.Server.Received.Count;

            // Leaving the question picker without a choice keeps the loaded answer.
            host.Run("tap SecurityQuestionDropdown");
            host.Run("back");
            // Closing the picker without a choice must keep the loaded answer "Rex" in the entry.
            Assert.Contains("Entry SecurityAnswerEntry: \"Rex\"", host.Show());

            host.Run("type SecurityAnswerEntry Max");
            host.Run("tap SecurityUpdateQuestionButton");
            // "OK" closes the confirmation alert. The question ID stays 2, the loaded question's
            // ID, because none was picked, and it must sit right before the new answer in the
            // JSON.
            host.Run("OK");
            Assert.Contains(SentSince(sent), r => r.Operation == "UpdateSecurityRequest" && r.Body.Contains("\"SecurityQuestionSystemDefaultID\":2,\"SecurityAnswer\":\"Max\""));

            host.Run("tap Password");
            host.Run("type SecurityPasswordCurrentPasswordEntry Walker#2026");
            host.Run("type SecurityPasswordNewPasswordEntry Walker#2027");
            host.Run("type SecurityPasswordConfirmNewPasswordEntry Walker#2028");
            // A confirmation that differs from the new password is refused in the app itself, so
            // no password request is sent.
            Assert.Contains("The new password and its confirmation do not match.", host.Run("tap SecurityUpdatePasswordButton"));
            host.Run("OK");
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "UpdateUserPasswordRequest");

            // Only the confirmation is retyped; the current and new password entries keep what was
            // typed before.
            host.Run("type SecurityPasswordConfirmNewPasswordEntry Walker#2027");
            Assert.Contains("Your password has been changed.", host.Run("tap SecurityUpdatePasswordButton"));
            host.Run("OK");
            // Both password fields must be sent, side by side and in this order.
            Assert.Contains(SentSince(sent), r => r.Operation == "UpdateUserPasswordRequest" && r.Body.Contains("\"NewPassword\":\"Walker#2027\",\"RetypeNewPassword\":\"Walker#2027\""));
        }

        [Fact]
        public void ContactUs_ShowsTheServiceCenter()
        {
            var page = TestSession.OpenMenu("contactus").Show();

            Assert.Contains("== ContactPage", page);
            // The check looks at every request received so far, not only those sent since this
            // page opened.
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "GetContactUsRequest");
        }

        [Fact]
        public void Settings_ShowOutOfOfficeAndListTheProxyApprovers()
        {
            var host = TestSession.OpenMenu("settings");
            var page = host.Show();

            Assert.Contains("== SettingPage", page);
            // The switch state comes from the loaded out-of-office settings.
            Assert.Contains("SettingProxyApproverOutofOfficeSwitch: on", page);
            page = host.Run("tap Proxy Approvers");
            // Each approver row reads "Manager: name | Start Date: date"; only Carol Diaz's name
            // is checked.
            Assert.Contains("Manager: Bob Stone | Start Date: 12/20/2026", page);
            Assert.Contains("Manager: Carol Diaz", page);
            // The proxy list is requested with ClientID 310.
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "GetProxyManagersRequest" && r.Body.Contains("\"ClientID\":310"));

            // Details opens the first row, Bob Stone's.
            page = host.Run("tap Details");
            Assert.Contains("== ProxyApproverDetailPage", page);
            Assert.Contains("Label dataLabel: Bob Stone", page);
        }

        [Fact]
        public void OutOfOffice_UpdateSendsTheSwitches()
        {
            var host = TestSession.OpenMenu("settings");
            int sent = TestSession.Server.Received.Count;

            // One tap flips the e-mail switch; the expected body, with
            // ReceiveEmailDuringOutOfOffice false, shows it was loaded on.
            host.Run("tap SettingProxyApproverEmailSwitch");
            host.Run("tap Update");
            // OK closes the alert shown after the update.
            host.Run("OK");
            Assert.Contains(SentSince(sent), r => r.Operation == "InsertOrUpdateProxyManagerRequest" && r.Body.Contains("\"OutOfOfficeActive\":true,\"ReceiveEmailDuringOutOfOffice\":false"));
        }

        [Fact]
        public void AddProxyApprover_SavesTheDatesPicked()
        {
            var host = TestSession.OpenMenu("settings");
            host.Run("tap Proxy Approvers");
            host.Run("tap Add Proxy Approver");
            // Once every approver is loaded, the picker still opens again.
            host.Run("back");
            // After going back, the picker must open again and still list the approvers loaded the
            // first time.
            Assert.Contains("Carol Diaz", host.Run("tap Add Proxy Approver"));
            host.Run("tap Carol Diaz");
            int sent = TestSession.Server.Received.Count;

            // An empty date box has no name or text; a tap opens a new picker (on today) under the boxes, typed into in turn.
            DateTime start = DateTime.Today.AddDays(7), end = DateTime.Today.AddDays(21);
            // The first tap on the blank box creates customDatePicker; the second creates a second
            // picker with the same name, addressed as customDatePicker#2.
            host.Run("tap Tappable");
            // Dates are typed as MM/dd/yyyy but must be sent as yyyy-MM-dd at midnight with no
            // time zone, for example 03/08 typed becomes "-03-08T00:00:00" after the year.
            host.Run("type customDatePicker " + start.ToString("MM/dd/yyyy"));
            host.Run("tap Tappable");
            host.Run("type customDatePicker#2 " + end.ToString("MM/dd/yyyy"));
            host.Run("tap secondaryButton");

            Assert.Contains(SentSince(sent), r => r.Operation == "InsertOrUpdateProxyManagerRequest"
                && r.Body.Contains("\"StartDate\":\"" + start.ToString("yyyy-MM-dd") + "T00:00:00\"") && r.Body.Contains("\"EndDate\":\"" + end.ToString("yyyy-MM-dd") + "T00:00:00\""));
        }

        [Fact]
        public void PushNotifications_TheConsentAtSignInSubscribesThisDevice()
        {
            // Reading Server first makes whatever its getter sets up happen before the served
            // login file is replaced.
            _ = TestSession.Server;
            // The push variant replaces the served login response, overwriting the file in place.
            File.Copy(Path.Combine(TestSession.Data, "loginrequest.push.json"), Path.Combine(TestSession.Served, "loginrequest.json"), true);
            // A new GUID in the file name gives every run its own store file in the temp folder.
            var store = Path.Combine(Path.GetTempPath(), "calbenex-push-" + Guid.NewGuid() + ".json");
            // The stored token is saved as a type-name and value pair under the key DEVICETOEKN,
            // spelled exactly as the app reads it.
            File.WriteAllText(store, "{\"DEVICETOEKN\":[\"System.String\",\"fcm-token-7d21\"]}");
            int sent = TestSession.Server.Received.Count;
            // The host is started on its own with this store instead of through OpenMenu, so the
            // sign-in runs from the first page.
            var host = AndroidHost.Start(new HostSettings { StoreFile = store });
            host.Run("tap United States");
            host.Run("tap E-mail and Password");
            host.Run("type LoginPageUserNameEntry alice.walker@example.com");
            host.Run("type LoginPagePasswordEntry " + TestSession.Password);

            host.Run("tap Log In");
            // The consent prompt appears after the login succeeds, before the main page.
            Assert.Contains("ConfirmPopupMessageLabel: Do you want to receive push notifications about items that need your attention?", host.Show());
            host.Run("tap ConfirmPopupOkButton");
            // The token sent must be the one seeded in the store, with IsSubscribed true because
            // OK was tapped.
            Assert.Contains(SentSince(sent), r => r.Operation == "AddorEditPushNotificationSubscribedUserRequest"
                && r.Body.Contains("\"DeviceToken\":\"fcm-token-7d21\"") && r.Body.Contains("\"IsSubscribed\":true"));
            // The transcript is the failure message, so a missed landing shows the steps that led
            // to it.
            Assert.True(host.Application.MainPage is CalbeNex.Views.MainPage, host.Transcript);
            // A failed assertion throws before this line, so the store file is deleted only when
            // the test passes.
            File.Delete(store);
        }

        [Fact]
        public void AddProxyApprover_ShowsTheRights_AndIsRefusedWithoutAStartDate()
        {
            var host = TestSession.OpenMenu("settings");
            host.Run("tap Proxy Approvers");
            host.Run("tap Add Proxy Approver");
            // Choosing Carol Diaz loads the rights shown for her, Timesheets and Expenses among
            // them.
            var page = host.Run("tap Carol Diaz");
            Assert.Contains("Timesheets", page);
            Assert.Contains("Expenses", page);
            int sent = TestSession.Server.Received.Count;

            // With no start date the save is refused; the message is matched ignoring case.
            Assert.Contains("Please select a start date.", host.Run("tap secondaryButton"), System.StringComparison.OrdinalIgnoreCase);
            host.Run("OK");
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "InsertOrUpdateProxyManagerRequest");
        }

        [Fact]
        public void MessageCenter_ASupplierWritesToTheAgreementChosen()
        {
            var host = TestSession.OpenMenu("Message Center", "supplier");
            // Agreements are listed as "supplier - client | count".
            Assert.Contains("Ortiz Staffing - Acme Corp | 2", host.Show());
            int sent = TestSession.Server.Received.Count;

            // Tapping the Globex agreement lists its messages.
            Assert.Contains("Interview scheduled", host.Run("tap Ortiz Staffing - Globex"));
            host.Run("tap New Message");
            host.Run("tap NewMessageMessageTypeEntry");
            host.Run("tap Candidate Update");
            host.Run("tap NewMessageMessageCandidateResourceEntry");
            host.Run("tap Priya Nair (1202)");
            host.Run("type _editor Start date moved to Monday.");
            host.Run("tap secondaryButton");

            var agreement = "\"ClientID\":320,\"VendorID\":881";
            // The filter request names the agreement as VendorId then ClientId with those casings,
            // while the resource lookup uses ClientID then VendorID; both must carry 320 and 881.
            Assert.Contains(SentSince(sent), r => r.Operation == "FilterMessageCenterDataRequest" && r.Body.Contains("\"VendorId\":881,\"ClientId\":320"));
            Assert.Contains(SentSince(sent), r => r.Operation == "GetInAppResourcesRequest" && r.Body.Contains(agreement));
            var message = Assert.Single(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest").Body;
            // ReqID 1202 is the number shown after Priya Nair in the picker, and ReqSubID 7002
            // comes with her in the served resource data.
            Assert.Contains("\"ReqID\":1202", message);
            Assert.Contains("\"ReqSubID\":7002", message);
            Assert.Contains("\"MessageBody\":\"Start date moved to Monday.\"", message);
        }

        [Fact]
        public void Security_ShowsThePasswordFormat_AndANewPasswordBreakingItIsRefused()
        {
            var host = TestSession.OpenMenu("security");
            host.Run("tap Password");
            // The show/hide image next to the new password opens the Password Format popup.
            host.Run("tap SecurityPasswordNewShowHidePasswordImage");
            var page = host.Show();
            Assert.Contains("ConfirmPopupTitleLabel: Password Format", page);
            Assert.Contains("8 characters", page);
            host.Run("tap ConfirmPopupCloseButton");
            int sent = TestSession.Server.Received.Count;

            host.Run("type SecurityPasswordCurrentPasswordEntry Walker#2026");
            host.Run("type SecurityPasswordNewPasswordEntry walker");
            host.Run("type SecurityPasswordConfirmNewPasswordEntry walker");
            // The app checks only that both match; the format is the server's check, and its refusal is shown.
            page = host.Run("tap SecurityUpdatePasswordButton");
            Assert.Contains("The new password does not meet the password format.", page);
            host.Run("OK");
            Assert.Contains(SentSince(sent), r => r.Operation == "UpdateUserPasswordRequest" && r.Body.Contains("\"NewPassword\":\"walker\""));
            // After the refusal the entry still holds the six-letter "walker", shown as six masks.
            Assert.Contains("SecurityPasswordNewPasswordEntry: \"******\"", host.Show());
        }

        [Fact]
        public void Notes_AnEngagementNoteIsSharedWithAGroupAndEmailed()
        {
            var host = TestSession.OpenMenu("viewengagement");
            // Cancel dismisses the prompt that appears when the engagement list opens.
            host.Run("Cancel");
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Notes");
            // The arrow opens the first note's details, which show its text and the group it is
            // shared with.
            var page = host.Run("tap NotesListPageRightArrowImageButton");
            Assert.Contains("NotesDetailsNoteLabelValue: Kick-off held with the supplier", page);
            Assert.Contains("Service Providers", page);
            host.Run("back");
            int sent = TestSession.Server.Received.Count;

            host.Run("tap NotesListPageAddNoteFrame");
            host.Run("tap NotesAddNoteShareWithEntry");
            // Tap takes a predicate over the shown elements; Switch picks the switch bound to the
            // named group.
            host.Tap(Switch("Service Providers"));
            // SecondaryButton, with a capital S, closes the picker; the lower-case secondaryButton
            // below submits the form.
            host.Run("tap SecondaryButton");
            host.Run("type _editor Scope change agreed with the provider.");
            // Email To lists the people of the shared group, looked up by its ID.
            Assert.Contains("Rita Gomez", host.Run("tap NotesAddNoteEmailWithEntry"));
            host.Tap(Switch("Sam Lee"));
            host.Run("tap SecondaryButton");
            host.Run("tap secondaryButton");

            // The group ID is sent as the string "5" both in the lookup and in the save.
            Assert.Contains(SentSince(sent), r => r.Operation == "GetEmailShareWithRequest" && r.Body.Contains("\"ShareWith\":\"5\""));
            var note = Assert.Single(SentSince(sent), r => r.Operation == "SaveNotesDataRequest").Body;
            Assert.Contains("\"EmailList\":\"sam.lee@contoso.example\"", note);
            Assert.Contains("\"Notes\":\"Scope change agreed with the provider.\"", note);
            Assert.Contains("\"ShareWith\":\"5\"", note);
            // PkID 8801 ties the note to the engagement it was added from.
            Assert.Contains("\"PkID\":8801", note);
            // The list is loaded again after the save and shows each note once.
            host.Run("OK");
            page = host.Show();
            // Splitting on the text gives one more part than it has occurrences: one note gives
            // two parts, 2 - 1 = 1, and a duplicated list would give 2.
            Assert.Equal(1, page.Split("Kick-off held with the supplier").Length - 1);
        }

        [Fact]
        public void Notes_ANoteIsSavedAfterItsGroupIsUnsharedAgain()
        {
            var host = TestSession.OpenMenu("viewengagement");
            host.Run("Cancel");
            host.Run("tap ManageEngagementListSRightArrowImageButton");
            host.Run("tap moreTabsImageButton");
            host.Run("tap Notes");
            host.Run("tap NotesListPageAddNoteFrame");
            host.Run("tap NotesAddNoteShareWithEntry");
            host.Tap(Switch("Service Providers"));
            host.Run("tap SecondaryButton");
            // The chip for a shared group is named NotesAddNoteShareWith followed by the group
            // name, and tapping it reopens the picker.
            host.Run("tap NotesAddNoteShareWithService Providers");
            host.Tap(Switch("Service Providers"));
            host.Run("tap SecondaryButton");
            // With no group shared, Email To has nothing to look up; Submit still saves.
            host.Run("tap NotesAddNoteEmailWithEntry");
            int sent = TestSession.Server.Received.Count;
            host.Run("type _editor Scope change agreed.");
            host.Run("tap secondaryButton");
            Assert.Contains(SentSince(sent), r => r.Operation == "SaveNotesDataRequest" && r.Body.Contains("\"Notes\":\"Scope change agreed.\""));
        }

        /// <summary>
        /// Matches on the item bound to the switch, not on a label's text; the name must match
        /// exactly, including case.
        /// </summary>
        static Func<Shown, bool> Switch(string name) =>
            s => s.Element is Xamarin.Forms.Switch && s.Element.BindingContext is CalbeNex.Models.DropDownItem item && item.Name == name;

        [Fact]
        public void Notifications_OpeningANotesNotificationShowsTheNotes()
        {
            // SignIn returns a signed-in host on the main page, with no menu opened.
            var host = TestSession.SignIn();
            int sent = TestSession.Server.Received.Count;
            // All payload values are strings, as they come in a push message.
            var payload = new System.Collections.Generic.Dictionary<string, string>
            {
                ["title"] = "A note was added to submission 7001", ["eventID"] = "57", ["userID"] = "3f2504e04f8911d39a0c0305e82c3301",
                ["reqSubID"] = "7001", ["reqID"] = "1201", ["objectID"] = "14", ["reqTypeId"] = "1", ["isPIReq"] = "false", ["isSOWReq"] = "false"
            };
            // As MainActivity hands a tapped notification to the app.
            Xamarin.Forms.MessagingCenter.Send<object, System.Collections.Generic.Dictionary<string, string>>(host.Application, "NotificationReceived", payload);
            // The popup shows the payload's title.
            Assert.Contains("NotificationPopupMessageLabel: A note was added to submission 7001", host.Show());

            // Closing the popup opens the notes of the submission the payload names.
            var page = host.Run("tap NotificationPopupCloseButton");
            Assert.Contains("== NotesListPage", page);
            Assert.Contains("Budget increase approved", page);
            // The list opened from a notification has no add-note frame, so notes can't be added
            // from it.
            Assert.DoesNotContain("NotesListPageAddNoteFrame", page);
            // reqSubID "7001" becomes PKID 7001 and objectID "14" becomes ObjectID 14, sent as
            // numbers, not strings.
            Assert.Contains(SentSince(sent), r => r.Operation == "GetNotesHistoryRequest" && r.Body.Contains("\"PKID\":7001") && r.Body.Contains("\"ObjectID\":14"));
        }
    }
}
