// Stands in for what Forms.Init sets up on Android (Xamarin.Forms.Platform.Android): the platform
// services, device info, system resources, the animation ticker and the store behind
// Application.Properties. No renderers, no pixels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.Droid
{
    class HostPlatformServices : IPlatformServices
    {
        readonly HostLoop _loop;
        readonly Action<string> _print;
        public HostPlatformServices(HostLoop loop, Action<string> print) { _loop = loop; _print = print; }

        public bool IsInvokeRequired => _loop.IsInvokeRequired;
        /// <summary>
        /// The theme is always Light in this stub, whereas the Android platform follows the
        /// device's dark-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => _loop.BeginInvoke(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop.StartTimer(interval, callback);
        public Ticker CreateTicker() => new HostTicker(_loop);

        public Assembly[] GetAssemblies()
        {
            // Forms looks for [assembly: Dependency] in these; the app's own parts are loaded first.
            var seen = new HashSet<string>();
            var todo = new Stack<Assembly>(new[] { typeof(HostPlatformServices).Assembly });
            while (todo.Count > 0)
                foreach (var name in todo.Pop().GetReferencedAssemblies())
                    if (name.Name.StartsWith("CalbeNex", StringComparison.Ordinal) && seen.Add(name.Name))
                        try { todo.Push(Assembly.Load(name)); } catch (Exception) { }
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// The cancellation token is ignored here, unlike the Android services, which pass it to
        /// the HTTP request.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);
        /// <summary>
        /// This stub throws, while the Android platform hands out the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the host");
        /// <summary>
        /// The URI is only printed, where Android would start an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => _print("(open " + uri + ")");
        public void QuitApplication() { }
        /// <summary>
        /// Every view measures as zero by zero here, whereas Android asks the view's renderer to
        /// measure it.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>Drives Forms animations from the main loop, a frame every 16 ms.</summary>
    class HostTicker : Ticker
    {
        readonly HostLoop _loop;
        bool _on;
        public HostTicker(HostLoop loop) { _loop = loop; }
        protected override void EnableTimer()
        {
            _on = true;
            _loop.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (_on) SendSignals(); return _on; });
        }
        protected override void DisableTimer() => _on = false;
    }

    class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// The screen size and scale are fixed here, unlike Android, which reads them from the
        /// device's display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(392.7, 698.2);
        public override double ScalingFactor => 2.75;
    }

    class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var styles = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                styles[key] = new Style(typeof(Label));
            return styles;
        }
    }

    /// <summary>
    /// The store behind Application.Properties and the device's secure storage (entries "SecureStorage.KEY"): kept in memory
    /// for one host, and in a file when the settings name one, so a next start sees what was saved.
    /// </summary>
    class HostPropertiesStore : IDeserializer
    {
        const string Secure = "SecureStorage";
        readonly string _file;
        IDictionary<string, object> _saved;

        public HostPropertiesStore(string file)
        {
            _file = file;
            _saved = new Dictionary<string, object>();
            Xamarin.Essentials.SecureStorage.Values = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
            Xamarin.Essentials.SecureStorage.Saved = Write;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
                foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
                    if (pair.Value[0] == Secure)
                        Xamarin.Essentials.SecureStorage.Values[pair.Key.Substring(Secure.Length + 1)] = pair.Value[1];
                    else
                        _saved[pair.Key] = pair.Value[0] == "null" ? null
                            : Convert.ChangeType(pair.Value[1], Type.GetType(pair.Value[0]), CultureInfo.InvariantCulture);
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(_saved));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            _saved = new Dictionary<string, object>(properties);
            Write();
            return Task.CompletedTask;
        }

        void Write()
        {
            if (!string.IsNullOrEmpty(_file))
                File.WriteAllText(_file, JsonSerializer.Serialize(_saved.ToDictionary(p => p.Key, p => p.Value == null
                    ? new[] { "null", "" }
                    : new[] { p.Value.GetType().FullName, Convert.ToString(p.Value, CultureInfo.InvariantCulture) })
                    .Concat(Xamarin.Essentials.SecureStorage.Values.ToDictionary(p => Secure + "." + p.Key, p => new[] { Secure, p.Value }))
                    .ToDictionary(p => p.Key, p => p.Value)));
        }
    }
}
