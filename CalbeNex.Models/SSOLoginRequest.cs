/*
 * SSO sign-in request carrying the UPN, provider and claim, the device token and ID, and the app
 * build version.
 */
namespace CalbeNex.Models
{
    public class SSOLoginRequest : RequestBase
    {       
        public string Upn { get; set; }

        public string Provider { get; set; }

        public string Claim { get; set; }

        public string DeviceToken { get; set; }

        public string DeviceID { get; set; }

        public string BuildVersionNo { get; set; }
    }
}
