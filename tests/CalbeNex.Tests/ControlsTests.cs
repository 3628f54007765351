// Rules of CalbeNex.Controls that the jobs rest on: numeric-only entries and the
// yes/no text of flags.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace CalbeNex.Tests
{
    /// <summary>
    /// Tests here replace process-wide Forms state, and xUnit runs no two classes of one collection
    /// at once, so joining the "Forms" collection keeps those swaps apart.
    /// </summary>
    [Collection("Forms")]
    public class ControlsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts from a fresh Application
        /// and fresh platform services.
        /// </summary>
        public ControlsTests() => FormsStandIn.Start();

        [Fact]
        public void NumericValidationBehavior_KeepsDigitsAndDropsTheTypedNonDigit()
        {
            var entry = new TelnotraEntry();
            entry.Behaviors.Add(new NumericValidationBehavior());

            // Text is set on the inner StandardEntry, as typing would set it, and entry.Text is
            // expected to follow it.
            entry.StandardEntry.Text = "120";
            Assert.Equal("120", entry.StandardEntry.Text);
            Assert.Equal("120", entry.Text);

            // A trailing letter leaves the earlier "120" in place.
            entry.StandardEntry.Text = "120a";
            Assert.Equal("120", entry.StandardEntry.Text);
            Assert.Equal("120", entry.Text);

            // The expected "12" is neither the earlier "120" nor the digits "125": the text ends
            // before the dot.
            entry.StandardEntry.Text = "12.5";
            Assert.Equal("12", entry.StandardEntry.Text);

            // Clearing the field is accepted.
            entry.StandardEntry.Text = "";
            Assert.Equal("", entry.StandardEntry.Text);
        }

        [Fact]
        public void TrueFalseToYesNoConverter_ShowsYesForTrueAndNoForFalse()
        {
            var converter = new TrueFalseToYesNoConverter();

            Assert.Equal("Yes", converter.Convert(true, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("No", converter.Convert(false, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The least of a Forms platform that a control or a dialog needs outside a host: main-thread
    /// calls run at once, an application with the style keys the controls read, and no device.
    /// </summary>
    static class FormsStandIn
    {
        public static void Start()
        {
            // Installed before the Application is built, so Device's main-thread calls and
            // platform name come from the class below rather than from a host.
            Device.PlatformServices = new PlatformServices();
            // Application's constructor takes its system resources from this DependencyService
            // registration, so the registration has to come before the Application below.
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            // Sets CultureUtility.currentCulture to en-US for every test, whatever the machine's
            // culture.
            CultureUtility.currentCulture = new CultureInfo("en-US");
            var app = new Application { MainPage = new ContentPage { IsPlatformEnabled = true } };
            // Each key gets an empty Style for VisualElement, a base of every control, so a lookup
            // by any of these keys finds a style that sets nothing.
            foreach (var key in new[] { "entryTextWrapperLogin", "loginEntryText", "entryTextClear" })
                app.Resources[key] = new Style(typeof(VisualElement));
            Application.Current = app;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            /// <summary>
            /// With no invoke required, the Essentials stub's MainThread.IsMainThread reads true,
            /// and BeginInvokeOnMainThread runs the action at once, so it finishes before the call
            /// returns.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            public void BeginInvokeOnMainThread(Action action) => action();
            /// <summary>
            /// Timer callbacks are dropped and never run.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
            public Ticker CreateTicker() => null;
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Loading a stream by address or opening isolated storage throws
            /// NotSupportedException.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) { }
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }
    }
}
