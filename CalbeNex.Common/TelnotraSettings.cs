/*
 * Reads the appsettings.json embedded in this assembly once, when the class is first touched, and
 * hands out parts of the resulting AppSettingModel as static properties. Before deserializing,
 * every "{ServerPort}" in the raw JSON text is replaced with one port value, so any string setting
 * may carry the placeholder. A non-empty CALBENEX_SERVER_PORT environment variable wins; otherwise
 * the JSON's top-level ServerPort value is used.
 */
using System;
using System.IO;
using CalbeNex.Common.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalbeNex.Common
{
    /// <summary>
    /// The app's settings: the AppSettingModel read from the shipped appsettings.json. The service
    /// URLs there hold "{ServerPort}", filled from the ServerPort setting, or from the environment
    /// variable CALBENEX_SERVER_PORT where it is set.
    /// </summary>
    public static class TelnotraSettings
    {
        #region Fields
        public const string ServerPortVariable = "CALBENEX_SERVER_PORT";

        /// <summary>
        /// Built in the type initializer, so a load failure surfaces as a
        /// TypeInitializationException on the first member access.
        /// </summary>
        private static readonly AppSettingModel settings = Load();
        #endregion

        #region Properties
        public static bool IsTestMode => settings.IsTestMode;

        public static ServicesURLManager ServicesURl => settings.ServicesURl;

        public static SSOConfiguration SSOConfiguration => settings.SSOConfiguration;

        public static DocuSignConfiguration DocuSignConfiguration => settings.DocuSignConfiguration;

        public static StoreURLManager StoreURLManager => settings.StoreURLManager;

        internal static string CryptographyKey => settings.CryptographyKey;
        #endregion

        #region Methods
        private static AppSettingModel Load()
        {
            string json;
            using (Stream stream = typeof(TelnotraSettings).Assembly.GetManifestResourceStream("CalbeNex.Common.appsettings.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
            }
            string port = Environment.GetEnvironmentVariable(ServerPortVariable);
            if (string.IsNullOrEmpty(port))
            {
                // Reached only when the variable is unset or empty.
                port = (string)JObject.Parse(json)["ServerPort"];
            }
            return JsonConvert.DeserializeObject<AppSettingModel>(json.Replace("{ServerPort}", port));
        }
        #endregion
    }
}
