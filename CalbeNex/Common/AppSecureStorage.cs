using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CalbeNex
{
    /// <summary>
    /// The app's keys in the device's secure storage (remembered MFA device, SSO details).
    /// </summary>
    public static class AppSecureStorage
    {
        /// <summary>The installed app version, stored with the SSO details so a new version drops them.</summary>
        public static string CurrentAppVersion => AppInfo.Version.ToString();

        public static Task WriteSecureStorage(string key, string value) => SecureStorage.SetAsync(key, value);

        /// <summary>The stored value, or null when the key is not stored.</summary>
        public static Task<string> ReadSecureStorage(string key) => SecureStorage.GetAsync(key);

        public static bool RemoveSecureStorage(string key) => SecureStorage.Remove(key);
    }
}
