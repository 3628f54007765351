// Sign-in jobs from the app's start, through the host stand-in.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CalbeNex.Droid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalbeNex.Tests
{
    /// <summary>
    /// Shares the Forms collection with SignInFlowTests; the assembly attribute above turns off
    /// parallel runs, so tests run one at a time against the shared server, served files and
    /// App.UserSession.
    /// </summary>
    [Collection("Forms")]
    public class SignInTests
    {
        [Fact]
        public void FirstStart_OffersTheUsAndEuDataCentres()
        {
            // A start with no settings must show the data centre choice with both options.
            var page = AndroidHost.Start().Show();

            Assert.Contains("== SelectDataCentrePage", page);
            Assert.Contains("SelectDataCentreUS: United States", page);
            Assert.Contains("SelectDataCentreEU: Europe", page);
        }

        [Fact]
        public void PickedDataCentre_IsKeptAndUsedFromTheNextStart()
        {
            // A store named by a fresh GUID in N form, 32 hex digits, keeps this test from reading
            // a store left by another.
            var store = Path.Combine(Path.GetTempPath(), "calbenex-store-" + Guid.NewGuid().ToString("N") + ".json");
            var host = AndroidHost.Start(new HostSettings { StoreFile = store });
            // Choosing Europe moves on to the login type page and is saved to the store before
            // Stop.
            Assert.Contains("== SelectLoginTypePage", host.Run("tap Europe"));
            host.Stop();

            var next = AndroidHost.Start(new HostSettings { StoreFile = store }).Show();

            Assert.Contains("== LoginPage", next);
            // App.UserSession is static, so it is read after the second start to check the EU
            // address on the test server's port.
            Assert.Equal("http://127.0.0.1:" + TestSession.Port + "/eu/", App.UserSession.DataCenterUrl);
            File.Delete(store);
        }

        [Fact]
        public void SignIn_ReachesTheDashboardWithItsCountsAndTheLeftMenu()
        {
            // The count before SignIn lets Skip drop earlier tests' requests; Assert.Single then
            // requires exactly one sign-in request in this one.
            int sent = TestSession.Server.Received.Count;
            var host = TestSession.SignIn();

            var received = TestSession.Server.Received.Skip(sent).ToList();
            var login = Assert.Single(received, r => r.Operation == "loginrequest");
            Assert.Contains("\"EmailAddress\":\"alice.walker@example.com\"", login.Body);
            Assert.Contains("\"Password\":\"" + TestSession.Password + "\"", login.Body);
            Assert.Contains(received, r => r.Operation == "GetDivisionsRequest" && r.Body.Contains("\"ContactID\":4102"));
            Assert.Contains(received, r => r.Operation == "GetNotificationsRequest");

            // Tiles with the sums of their sections' counts (GetNotificationsRequest.json), each once.
            var dashboard = host.Show();
            Assert.Contains("== TelnotraMasterDetailPageDetail", dashboard);
            // The \b after each count keeps a longer number such as 140 from matching 14; the
            // invoices tile must match exactly once.
            Assert.Matches(@"Label: Requisitions\s+Label: 14\b", dashboard);
            Assert.Matches(@"Label: Engagements\s+Label: 3\b", dashboard);
            Assert.Single(Regex.Matches(dashboard, @"Label: Invoices\s+Label: 5\b"));

            var menu = host.Run("menu");
            Assert.Matches(@"Label: Message Center\s+Label: 3\b", menu);
            Assert.Contains("Label: Alice Walker", menu);
            host.Run("tap Requisitions");
            var requisitions = host.Show();
            Assert.Contains("Label: Approve Staff Aug Requisitions", requisitions);
            Assert.Contains("Label: Manage Submissions", requisitions);

            // An entry opens its page; back returns to the dashboard.
            Assert.Contains("== ApproveSARequisitionListPage", host.Run("tap Approve Staff Aug Requisitions"));
            host.Run("back");
            Assert.Contains("== TelnotraMasterDetailPageDetail", host.Show());

            // A supplier without ZCW access: Requisitions once, its SOW timesheets and expenses under Time and Expense.
            host = TestSession.SignIn("supplierwithoutzcw");
            Assert.Single(Regex.Matches(host.Run("menu"), @"Label: Requisitions\b"));
            host.Run("tap Time and Expense");
            Assert.Matches(@"Label: Time and Expense\s+Label: SOW Timesheet\s+Label: Expense Reports", host.Show());
        }

        [Fact]
        public void SignIn_WithBiometricUnlock_KeepsThePasswordOutOfTheAppPropertiesOnSleep()
        {
            _ = TestSession.Server;
            var store = Path.Combine(Path.GetTempPath(), "calbenex-store-" + Guid.NewGuid().ToString("N") + ".json");
            var host = AndroidHost.Start(new HostSettings { StoreFile = store });
            host.Run("tap United States");
            host.Run("tap E-mail and Password");
            host.Run("type LoginPageUserNameEntry alice.walker@example.com");
            host.Run("type LoginPagePasswordEntry " + TestSession.Password);
            // The biometric switch, as on a phone with a sensor (this one has none, so it is not shown).
            ((CalbeNex.ViewModels.LoginPageViewModel)host.TopPage.BindingContext).IsTouchId = true;
            host.Run("tap Log In");
            host.Stop();

            // The store maps each key to a kind and a value; the password must sit under
            // SecureStorage.Password with kind SecureStorage, and no entry of another kind may
            // hold it.
            var saved = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string[]>>(File.ReadAllText(store));
            Assert.Equal(new[] { "SecureStorage", TestSession.Password }, saved["SecureStorage.Password"]);
            Assert.DoesNotContain(saved, p => p.Value[0] != "SecureStorage" && p.Value[1] == TestSession.Password);
            File.Delete(store);
        }

        [Fact]
        public void SignIn_WithAnEmptyPassword_IsStoppedByTheAppsCheck()
        {
            int sent = TestSession.Server.Received.Count;
            var host = AndroidHost.Start(new HostSettings { StoreFile = null });
            host.Run("tap United States");
            host.Run("tap E-mail and Password");
            // The address is typed by the field's placeholder text, and the password is left
            // empty.
            host.Run("type E-mail or Username alice.walker@example.com");

            var shown = host.Run("tap Log In");

            Assert.Contains("Alert \"Alert\": Please enter your password.", shown);
            // No sign-in request may follow the count, and the app must stay on the login page.
            Assert.DoesNotContain(TestSession.Server.Received.Skip(sent), r => r.Operation == "loginrequest");
            Assert.Contains("== LoginPage", host.Show());
        }
    }
}
