namespace CalbeNex.Common.Model
{
    /// <summary>
    /// AppSetting configuration
    /// </summary>
    public class AppSettingModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is production.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is production; otherwise, <c>false</c>.
        /// </value>
        public bool IsProduction { get; set; }

        /// <summary>
        /// Gets or sets the service time out.
        /// </summary>
        /// <value>
        /// The service time out.
        /// </value>
        public int ServiceTimeOut { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is test mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is test mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsTestMode { get; set; }

        /// <summary>
        /// Gets or sets the services URL.
        /// </summary>
        /// <value>
        /// The services URL.
        /// </value>
        public ServicesURLManager ServicesURl { get; set; }

        /// <summary>
        /// Gets or sets the SSO configuration.
        /// </summary>
        /// <value>
        /// The SSO configuration.
        /// </value>
        public SSOConfiguration SSOConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the docu sign configuration.
        /// </summary>
        /// <value>
        /// The docu sign configuration.
        /// </value>
        public DocuSignConfiguration DocuSignConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the push notification configuration.
        /// </summary>
        /// <value>
        /// The push notification configuration.
        /// </value>
        public PushNotificationConfiguration PushNotificationConfiguration { get; set; }

        /// <summary>
        /// Gets or Sets the store URL Manager
        /// </summary>
        /// <value>
        /// The store url Manager
        /// </value>
        public StoreURLManager StoreURLManager { get; set; }

        /// <summary>
        /// Gets or sets the AES key (Base64, 32 bytes) of CryptographyHelper.
        /// </summary>
        /// <value>
        /// The cryptography key.
        /// </value>
        public string CryptographyKey { get; set; }
    }

    /// <summary>
    /// SSO Configuration
    /// </summary>
    public class SSOConfiguration
    {
        /// <summary>
        /// Gets or sets the sso domain.
        /// </summary>
        /// <value>
        /// The sso domain.
        /// </value>
        public string SSODomain { get; set; }

        /// <summary>
        /// Gets or sets the SSO client identifier.
        /// </summary>
        /// <value>
        /// The SSO client identifier.
        /// </value>
        public string SSOClientId { get; set; }
    }

    /// <summary>
    /// DocuSign Configuration
    /// </summary>
    public class DocuSignConfiguration
    {
        /// <summary>
        /// Gets or sets the docusign base path.
        /// </summary>
        /// <value>
        /// The docusign base path.
        /// </value>
        public string DocusignBasePath { get; set; }

        /// <summary>
        /// Gets or sets the docusign integrator key.
        /// </summary>
        /// <value>
        /// The docusign integrator key.
        /// </value>
        public string DocusignIntegratorKey { get; set; }

        /// <summary>
        /// Gets or sets the docusign return URL.
        /// </summary>
        /// <value>
        /// The docusign return URL.
        /// </value>
        public string DocusignReturnUrl { get; set; }

        /// <summary>
        /// Gets or sets the docusign email.
        /// </summary>
        /// <value>
        /// The docusign email.
        /// </value>
        public string DocusignEmail { get; set; }
    }

    /// <summary>
    /// Push Notification Configuration
    /// </summary>
    public class PushNotificationConfiguration
    {
        /// <summary>
        /// Gets or sets the hub connection string.
        /// </summary>
        /// <value>
        /// The hub connection string.
        /// </value>
        public string HubConnectionString { get; set; }

        /// <summary>
        /// Gets or sets the notification hub.
        /// </summary>
        /// <value>
        /// The notification hub.
        /// </value>
        public string NotificationHub { get; set; }
    }

    /// <summary>
    /// Store URL Manager.
    /// </summary>
    public class StoreURLManager
    {
        /// <summary>
        /// Gets or sets the IPA URL.
        /// </summary>
        /// <value>
        /// The IPA URL.
        /// </value>
        public string IPAURL { get; set; }

        /// <summary>
        /// Gets or sets the APK URL.
        /// </summary>
        /// <value>
        /// The APK URL.
        /// </value>
        public string APKURL { get; set; }
    }

    /// <summary>
    /// ServicesURLManager
    /// </summary>
    public class ServicesURLManager
    {
        /// <summary>
        /// Gets or sets the US service URL.
        /// </summary>
        /// <value>
        /// The US service URL.
        /// </value>
        public string USServiceURL { get; set; }

        /// <summary>
        /// Gets or sets the eu service URL.
        /// </summary>
        /// <value>
        /// The eu service URL.
        /// </value>
        public string EUServiceURL { get; set; }

        /// <summary>
        /// Gets or sets the us base URL.
        /// </summary>
        /// <value>
        /// The us base URL.
        /// </value>
        public string USBaseURL { get; set; }

        /// <summary>
        /// Gets or sets the eu base URL.
        /// </summary>
        /// <value>
        /// The eu base URL.
        /// </value>
        public string EUBaseURL { get; set; }

        /// <summary>
        /// Gets or sets the approval US service URL.
        /// </summary>
        /// <value>
        /// The approval US service URL.
        /// </value>
        public string USApprovalServiceURL { get; set; }

        /// <summary>
        /// Gets or sets the approval base URL.
        /// </summary>
        /// <value>
        /// The approval base URL.
        /// </value>
        public string USApprovalBaseURL { get; set; }

        /// <summary>
        /// Gets or sets the approval eu service URL.
        /// </summary>
        /// <value>
        /// The approval eu service URL.
        /// </value>
        public string EUApprovalServiceURL { get; set; }

        /// <summary>
        /// Gets or sets the eu approval base URL.
        /// </summary>
        /// <value>
        /// The eu approval base URL.
        /// </value>
        public string EUApprovalBaseURL { get; set; }

        /// <summary>
        /// Gets or sets the us service live URL.
        /// </summary>
        /// <value>
        /// The us service live URL.
        /// </value>
        public string USServiceLiveURL { get; set; }

        /// <summary>
        /// Gets or sets the us base live URL.
        /// </summary>
        /// <value>
        /// The us base live URL.
        /// </value>
        public string USBaseLiveURL { get; set; }

        /// <summary>
        /// Gets or sets the eu service live URL.
        /// </summary>
        /// <value>
        /// The eu service live URL.
        /// </value>
        public string EUServiceLiveURL { get; set; }

        /// <summary>
        /// Gets or sets the eu base live URL.
        /// </summary>
        /// <value>
        /// The eu base live URL.
        /// </value>
        public string EUBaseLiveURL { get; set; }
    }
}
