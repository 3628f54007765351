// Stands in for the phone's own settings: where the host keeps what a phone keeps between starts,
// and what the device stand-ins answer. Read from environment variables by default.
using System;
using System.IO;

namespace CalbeNex.Droid
{
    public class HostSettings
    {
        /// <summary>File that keeps Application.Properties between starts (CNX_HOST_STORE); none: memory only.</summary>
        public string StoreFile { get; set; } = Environment.GetEnvironmentVariable("CNX_HOST_STORE");
        /// <summary>Folder for the app's files (CNX_HOST_FILES); default a fresh folder under the temp dir.</summary>
        public string FilesFolder { get; set; } = Environment.GetEnvironmentVariable("CNX_HOST_FILES")
            ?? Path.Combine(Path.GetTempPath(), "calbenex-host-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        /// <summary>User the sign-in stand-in signs in (CNX_SSO_USER); empty: the user the app asks for.</summary>
        public string SsoUser { get; set; } = Environment.GetEnvironmentVariable("CNX_SSO_USER");
        /// <summary>The phone's language (CNX_HOST_CULTURE), default en-US.</summary>
        public string Culture { get; set; } = Environment.GetEnvironmentVariable("CNX_HOST_CULTURE") ?? "en-US";
        /// <summary>How long nothing must run before the host counts as idle.</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(150);
        /// <summary>How long the host waits on for event handlers still under way (HTTP calls).</summary>
        public TimeSpan BusyLimit { get; set; } = TimeSpan.FromSeconds(10);
    }
}
