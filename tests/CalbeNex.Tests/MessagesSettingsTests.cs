// Message center, notifications, security, contact us and settings jobs (JOBS.md #10-12, 41-43).
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class MessagesSettingsTests
    {
        static (string Operation, string Body)[] SentSince(int count) => TestSession.Server.Received.Skip(count).ToArray();

        [Fact]
        public void MessageCenter_ListsTheMessages_AndTheUnreadFilterAsksForUnread()
        {
            var host = TestSession.OpenMenu("Message Center");
            var page = host.Show();

            Assert.Contains("== MessageCenterListPage", page);
            Assert.Contains("Interview scheduled | 12/10/2026 | Type: Candidate Update", page);
            Assert.Contains("Timesheet reminder", page);
            int sent = TestSession.Server.Received.Count;

            host.Run("tap MessageCenterListUnreadButton");
            Assert.Contains(SentSince(sent), r => r.Operation == "FilterMessageCenterDataRequest" && r.Body.Contains("\"IsRead\":false"));
        }

        [Fact]
        public void MessageCenter_ReadingAMessageMarksItRead_AndAReplySendsTheText()
        {
            var host = TestSession.OpenMenu("Message Center");
            int sent = TestSession.Server.Received.Count;

            var page = host.Run("tap View");
            Assert.Contains("The interview is on Monday at 10:00.", page);
            Assert.Contains(SentSince(sent), r => r.Operation == "MarkReadInAppMessageRequest" && r.Body.Contains("\"MessageCenterContactMappingID\":401"));

            host.Run("tap MessageCenterDetailReplyButton");
            host.Run("type _editor Monday at 10 works for us.");
            host.Run("tap MessageCenterReplySendButton");
            var reply = Assert.Single(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest");
            Assert.Contains("\"MessageBody\":\"Monday at 10 works for us.\"", reply.Body);
            Assert.Contains("\"IsFromReply\":true", reply.Body);
        }

        [Fact]
        public void NewMessage_IsRefusedEmpty_AndSendsTheChosenTypeAndText()
        {
            var host = TestSession.OpenMenu("Message Center");
            host.Run("tap New Message");
            int sent = TestSession.Server.Received.Count;

            host.Run("tap secondaryButton");
            Assert.Contains("Required Fields Validation", host.Show());
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest");

            host.Run("tap NewMessageMessageTypeEntry");
            host.Run("tap Candidate Update");
            host.Run("tap NewMessageMessageCandidateResourceEntry");
            host.Run("tap John Carter (1201)");
            host.Run("type _editor Please confirm the start date.");
            host.Run("tap secondaryButton");
            var message = Assert.Single(SentSince(sent), r => r.Operation == "SaveInAppMessageRequest");
            Assert.Contains("\"MessageTypesID\":4", message.Body);
            Assert.Contains("\"MessageBody\":\"Please confirm the start date.\"", message.Body);
        }

        [Fact]
        public void Notifications_ShowTheSuppressionNotice()
        {
            var page = TestSession.OpenMenu("Notifications", "supplier").Show();

            Assert.Contains("== NotificationListPage", page);
            Assert.Contains("E-mails to sam.ortiz@example.com are suppressed", page);
        }

        [Fact]
        public void EmailSuppression_ShowsStatusAndReason()
        {
            var page = TestSession.OpenMenu("EmailSupress", "supplier").Show();

            Assert.Contains("== EmailSupressedPage", page);
            Assert.Contains("Suppressed", page);
            Assert.Contains("Hard bounce", page);
        }

        [Fact]
        public void Security_SetsTheQuestion_AndChangesThePasswordOnlyWhenBothMatch()
        {
            var host = TestSession.OpenMenu("security");
            Assert.Contains("Label valueLabel: What was the name of your first pet?", host.Show());
            int sent = TestSession.Server.Received.Count;

            host.Run("type SecurityAnswerEntry Max");
            host.Run("tap SecurityUpdateQuestionButton");
            host.Run("OK");
            Assert.Contains(SentSince(sent), r => r.Operation == "UpdateSecurityRequest" && r.Body.Contains("\"SecurityQuestionSystemDefaultID\":2,\"SecurityAnswer\":\"Max\""));

            host.Run("tap Password");
            host.Run("type SecurityPasswordCurrentPasswordEntry Walker#2026");
            host.Run("type SecurityPasswordNewPasswordEntry Walker#2027");
            host.Run("type SecurityPasswordConfirmNewPasswordEntry Walker#2028");
            Assert.Contains("CM Password Not Match", host.Run("tap SecurityUpdatePasswordButton"));
            host.Run("OK");
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "UpdateUserPasswordRequest");

            host.Run("type SecurityPasswordConfirmNewPasswordEntry Walker#2027");
            Assert.Contains("Your password has been changed.", host.Run("tap SecurityUpdatePasswordButton"));
            host.Run("OK");
            Assert.Contains(SentSince(sent), r => r.Operation == "UpdateUserPasswordRequest" && r.Body.Contains("\"NewPassword\":\"Walker#2027\",\"RetypeNewPassword\":\"Walker#2027\""));
        }

        [Fact]
        public void ContactUs_ShowsTheServiceCenter()
        {
            var page = TestSession.OpenMenu("contactus").Show();

            Assert.Contains("== ContactPage", page);
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "GetContactUsRequest");
        }

        [Fact]
        public void Settings_ShowOutOfOfficeAndListTheProxyApprovers()
        {
            var host = TestSession.OpenMenu("settings");
            var page = host.Show();

            Assert.Contains("== SettingPage", page);
            Assert.Contains("SettingProxyApproverOutofOfficeSwitch: on", page);
            page = host.Run("tap Proxy Approvers");
            Assert.Contains("Manager: Bob Stone | Start Date: 12/20/2026", page);
            Assert.Contains("Manager: Carol Diaz", page);
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "GetProxyManagersRequest" && r.Body.Contains("\"ClientID\":310"));

            page = host.Run("tap Details");
            Assert.Contains("== ProxyApproverDetailPage", page);
            Assert.Contains("Label dataLabel: Bob Stone", page);
        }

        [Fact]
        public void OutOfOffice_UpdateSendsTheSwitches()
        {
            var host = TestSession.OpenMenu("settings");
            int sent = TestSession.Server.Received.Count;

            host.Run("tap SettingProxyApproverEmailSwitch");
            host.Run("tap Update");
            host.Run("OK");
            Assert.Contains(SentSince(sent), r => r.Operation == "InsertOrUpdateProxyManagerRequest" && r.Body.Contains("\"OutOfOfficeActive\":true,\"ReceiveEmailDuringOutOfOffice\":false"));
        }

        [Fact]
        public void AddProxyApprover_ShowsTheRights_AndIsRefusedWithoutAStartDate()
        {
            var host = TestSession.OpenMenu("settings");
            host.Run("tap Proxy Approvers");
            host.Run("tap Add Proxy Approver");
            var page = host.Run("tap Carol Diaz");
            Assert.Contains("Timesheets", page);
            Assert.Contains("Expenses", page);
            int sent = TestSession.Server.Received.Count;

            Assert.Contains("Start Date Required", host.Run("tap secondaryButton"), System.StringComparison.OrdinalIgnoreCase);
            host.Run("OK");
            Assert.DoesNotContain(SentSince(sent), r => r.Operation == "InsertOrUpdateProxyManagerRequest");
        }
    }
}
