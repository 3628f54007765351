/*
 * Android implementation of IAuthenticationService that signs users in and out through Auth0 in
 * the system browser. Each call builds a fresh Auth0Client and stores it in the shared field, so
 * sign-out does not depend on the client created at sign-in. Sign-in reads its settings from the
 * caller's array, while sign-out reads them from TelnotraSettings. Errors in either path are
 * logged, not thrown.
 */
using Auth0.OidcClient;
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeNex.CoreServices;
using CalbeNex.Common;
using CalbeNex.Common.Interfaces;
using CalbeNex.Models;
using Xamarin.Forms;
using CalbeNex.Utilities;

namespace CalbeNex.Droid.DependencyServices
{
    public class AuthenticationService : IAuthenticationService
    {
        Auth0Client _auth0Client;
        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        public async Task<SSOLoginResponse> AuthenticateAsync(string[] keys)
        {
            // The response object is created before the try, so the caller always gets a non-null
            // result even when login throws.
            SSOLoginResponse ssoUser = new SSOLoginResponse();
            try
            {
                // keys[1] is the domain, keys[2] the client id and keys[3] the connection; keys[0]
                // is not read here. An array shorter than four entries throws inside the try and
                // is logged.
                _auth0Client = new Auth0Client(new Auth0ClientOptions
                {
                    Domain = keys[1],
                    ClientId = keys[2],
                    Browser = new Auth0.OidcClient.SystemBrowser(),
                });

                // The "connection" parameter sends the login to one named Auth0 connection, for
                // example a specific identity provider.
                var parameters = new Dictionary<string, string>() { { "connection", keys[3] } };
                ssoUser.Auth0Response = await _auth0Client.LoginAsync(parameters);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

            return ssoUser;
        }

        /// <summary>
        /// Returns true on both the success and the exception path, so callers cannot detect a
        /// failed logout from the result; failures show up only in the log.
        /// </summary>
        public async Task<bool> AuthLogOut()
        {
            try
            {
                _auth0Client = new Auth0Client(new Auth0ClientOptions
                {
                    Domain = TelnotraSettings.SSOConfiguration.SSODomain,
                    ClientId = TelnotraSettings.SSOConfiguration.SSOClientId,
                    Browser = new Auth0.OidcClient.SystemBrowser(),
                });

                var parameters = new Dictionary<string, string>() { { "connection", App.UserSession.LoginBySSOAuthType } };
                await _auth0Client.LogoutAsync(true);
                return true;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return true;
        }
    }
}
