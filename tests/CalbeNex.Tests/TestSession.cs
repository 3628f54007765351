// The tests' shared session: the backend stand-in on the tests' own port with the data folder
// tests/CalbeNex.Tests/data, and the way a user reaches the dashboard and the left-menu pages.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using CalbeNex.Droid;
using CalbeNex.Models;
using CalbeNex.Server;
using Xunit;

namespace CalbeNex.Tests
{
    public static class TestSession
    {
        /// <summary>The tests' port: 5181, or CNX_TEST_PORT where set (two test runs at once need two ports).</summary>
        public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("CNX_TEST_PORT") ?? "5181");
        /// <summary>The password typed at sign-in (the stand-in takes any).</summary>
        public const string Password = "Walker#2026";

        /// <summary>The data folder copied to the test output.</summary>
        public static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
        /// <summary>What the server serves: a copy of <see cref="Data"/> whose loginrequest.json is the signing-in user's.</summary>
        public static readonly string Served = Path.Combine(Path.GetTempPath(), "calbenex-tests-data-" + Environment.ProcessId);

        /// <summary>Before any app code reads the settings: the app's service URLs point at the tests' port.</summary>
        [ModuleInitializer]
        internal static void PointTheAppAtTheTestsServer() =>
            Environment.SetEnvironmentVariable("CALBENEX_SERVER_PORT", Port.ToString());

        static readonly Lazy<StandInServer> s_server = new Lazy<StandInServer>(StartServer);

        /// <summary>The backend stand-in, started at its first use; Received lists what it got.</summary>
        public static StandInServer Server => s_server.Value;

        static StandInServer StartServer()
        {
            Directory.CreateDirectory(Served);
            foreach (var file in Directory.GetFiles(Data, "*.json"))
                File.Copy(file, Path.Combine(Served, Path.GetFileName(file)), true);
            return new StandInServer(Served, Port) { Log = null }.Start();
        }

        /// <summary>
        /// A first start with nothing saved: United States, E-mail and Password, the user's e-mail and
        /// a password, Log In; returns on the dashboard, or wherever Log In leads when
        /// <paramref name="toTheDashboard"/> is false. <paramref name="user"/> null signs in the user
        /// of data/loginrequest.json (a client manager); "supplier", "resource"... the user of
        /// data/loginrequest.&lt;user&gt;.json.
        /// </summary>
        public static AndroidHost SignIn(string user = null, bool toTheDashboard = true)
        {
            _ = Server;
            var answer = Path.Combine(Data, user == null ? "loginrequest.json" : "loginrequest." + user + ".json");
            File.Copy(answer, Path.Combine(Served, "loginrequest.json"), true);
            var email = JsonDocument.Parse(File.ReadAllText(answer)).RootElement.GetProperty("EmailAddress").GetString();

            var host = AndroidHost.Start(new HostSettings { StoreFile = null });
            host.Run("tap United States");
            host.Run("tap E-mail and Password");
            host.Run("type LoginPageUserNameEntry " + email);
            host.Run("type LoginPagePasswordEntry " + Password);
            host.Run("tap Log In");
            Assert.True(!toTheDashboard || host.Application.MainPage is CalbeNex.Views.MainPage, "not on the dashboard after sign-in:" + Environment.NewLine + host.Transcript);
            return host;
        }

        /// <summary>What the server got after the first <paramref name="mark"/> requests (a count of Received taken before an action).</summary>
        public static (string Operation, string Body)[] SentSince(int mark) => Server.Received.Skip(mark).ToArray();

        /// <summary>The last <paramref name="operation"/> the server got after the first <paramref name="mark"/> requests.</summary>
        public static (string Operation, string Body) Sent(int mark, string operation) => Server.Received.Skip(mark).Last(r => r.Operation == operation);

        /// <summary>The body of the last <paramref name="operation"/> the server got.</summary>
        public static string LastBody(string operation) => Server.Received.Last(r => r.Operation == operation).Body;

        /// <summary>Has the server answer <paramref name="operation"/> with <paramref name="json"/>, or with the test data's own answer again when it is null.</summary>
        public static void Serve(string operation, string json = null)
        {
            var served = Path.Combine(Served, operation + ".json");
            if (json == null)
                File.Copy(Path.Combine(Data, operation + ".json"), served, true);
            else
                File.WriteAllText(served, json);
        }

        /// <summary>
        /// Signs in, opens the flyout and taps the left-menu entry whose menu ID is
        /// <paramref name="menuId"/> (opening its section first), as a user does.
        /// </summary>
        public static AndroidHost OpenMenu(string menuId, string user = null)
        {
            var host = SignIn(user);
            host.Run("menu");
            Func<Shown, bool> entry = s => s.Element?.BindingContext is LeftNavigationChildData child && child.ID == menuId;
            if (!PageText.Of(host.TopPage, host.Popups).Items.Any(entry))
                host.Tap(s => s.Element is Xamarin.Forms.Label && s.Element.BindingContext is LeftNavigationData section && section.IsExpander
                    && section.Children?.Any(c => c.ID == menuId) == true);
            var tapped = host.Tap(entry)
                ?? host.Tap(s => s.Element is Xamarin.Forms.Label && s.Element.BindingContext is LeftNavigationData row && !row.IsExpander && row.ParentId == menuId);
            Assert.True(tapped != null, "no left-menu entry " + menuId + ":" + Environment.NewLine + host.Transcript);
            return host;
        }

        /// <summary>
        /// What the list's renderer does when the user scrolls near its end: reports the threshold of the first
        /// list on the page (or the one named <paramref name="listName"/>) reached, unless it is off (-1).
        /// </summary>
        public static void ScrollToTheEnd(AndroidHost host, string listName = null)
        {
            var list = (Xamarin.Forms.ItemsView)PageText.Of(host.TopPage, host.Popups).Items.First(s => s.Element is Xamarin.Forms.ItemsView && (listName == null || s.Name == listName)).Element;
            if (list.RemainingItemsThreshold >= 0)
                Xamarin.Forms.Device.BeginInvokeOnMainThread(list.SendRemainingItemsThresholdReached);
        }
    }
}
