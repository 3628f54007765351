// Stand-in for CalbeNex.Droid's AuthenticationService (an Auth0 sign-in in the phone's browser). There is no
// browser and no identity provider here: sign-in returns a plain successful result made from the
// host settings (HostSettings.SsoUser, else the user the app asks for), and sign-out succeeds.
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using CalbeNex.Common.Interfaces;
using CalbeNex.Models;
using IdentityModel.OidcClient;

namespace CalbeNex.Droid.DependencyServices
{
    public class AuthenticationService : IAuthenticationService
    {
        readonly HostSettings _settings;

        public AuthenticationService(HostSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// keys as the app passes them: [0] the user, [1] domain, [2] client id, [3] connection. The
        /// username claim reads "connection|stand-in|user".
        /// </summary>
        public Task<SSOLoginResponse> AuthenticateAsync(string[] keys)
        {
            var user = string.IsNullOrEmpty(_settings.SsoUser) ? keys[0] : _settings.SsoUser;
            var claim = new Claim("https://velvanix.autho.com/username", (keys.Length > 3 ? keys[3] : "") + "|stand-in|" + user);
            var signedIn = new SignedIn(new ClaimsPrincipal(new ClaimsIdentity(new[] { claim }, "stand-in")));
            return Task.FromResult(new SSOLoginResponse { Auth0Response = signedIn });
        }

        public Task<bool> AuthLogOut() => Task.FromResult(true);

        class SignedIn : LoginResult
        {
            readonly ClaimsPrincipal _user;
            public SignedIn(ClaimsPrincipal user) { _user = user; }
            public override ClaimsPrincipal User => _user;
            public override string AccessToken => "stand-in-access-token";
            public override string IdentityToken => "stand-in-identity-token";
            public override DateTimeOffset AccessTokenExpiration => DateTimeOffset.Now.AddHours(1);
        }
    }
}
