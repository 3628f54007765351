/*
 * Request naming an authentication type and UPN for SSO client configuration.
 */
namespace CalbeNex.Models
{
    public class SSOClientConfigurationRequest : RequestBase
    {
        public string AuthenticationType { get; set; }
        
        public string Upn { get; set; }
    }
}
