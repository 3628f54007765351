/*
 * Holds the OidcClient login and user-info results, and unlike the other responses does not derive
 * from ResponseBase.
 */
namespace CalbeNex.Models
{
    using IdentityModel.OidcClient;
    using IdentityModel.OidcClient.Results;

    public class SSOLoginResponse
    {
        public LoginResult Auth0Response { get; set; }

        public UserInfoResult UserInfo { get; set; }
    }
}
