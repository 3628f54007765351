// Message center, notifications, security, contact us and settings jobs (JOBS.md #10-12, 41-43).
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class MessagesSettingsTests
    {
        [Fact]
        public void MessageCenter_ListsTheMessages()
        {
            var page = TestSession.OpenMenu("Message Center").Show();

            Assert.Contains("== MessageCenterListPage", page);
            Assert.Contains("Interview scheduled | 12/10/2026 | Type: Candidate Update", page);
            Assert.Contains("Timesheet reminder", page);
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
        }
    }
}
