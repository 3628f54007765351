/*
 * Request to look up a user's SSO configuration by UPN and build version.
 */
namespace CalbeNex.Models
{
    public class SSOUserConfigurationRequest : RequestBase
    {       
        public string Upn { get; set; }

        public string BuildVersionNo { get; set; }
    }
}
