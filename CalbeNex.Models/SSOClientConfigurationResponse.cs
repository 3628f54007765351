/*
 * Response describing a client's SSO setup: ADFS metadata and the WS-Federation reply and realm,
 * Auth0 domain, client and callback settings, a unique claim, and audit IDs and dates.
 */
using System;

namespace CalbeNex.Models
{
    public class SSOClientConfigurationResponse : ResponseBase
    {
        public int SSOClientConfigurationID { get; set; }

        public int ClientID { get; set; }

        public string ADFSMetaData { get; set; }

        public string UniqueClaim { get; set; }

        public string AuthenticationType { get; set; }

        public string Wreply { get; set; }

        public string Wtrealm { get; set; }

        public int CreatedByID { get; set; }

        public DateTime CreatedDate { get; set; }

        public int ModifiedByID { get; set; }

        public DateTime ModifiedDate { get; set; }

        public string Auth0ClientID { get; set; }

        public string Auth0ClientSecret { get; set; }

        public string Auth0Domain { get; set; }

        public string Auth0CallbackUrl { get; set; }

        /// <summary>
        /// A separate flag that nothing here derives from the Auth0 fields.
        /// </summary>
        public bool IsAuth0 { get; set; }

        /// <summary>
        /// Alias with no storage of its own, so setting ProviderName to "ADFS" makes
        /// AuthenticationType read "ADFS", and setting either one changes both.
        /// </summary>
        public string ProviderName { get { return AuthenticationType; } set { AuthenticationType=value; } }
    }
}
