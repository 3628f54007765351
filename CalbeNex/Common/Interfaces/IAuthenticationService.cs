using System.Threading.Tasks;
using CalbeNex.Models;

namespace CalbeNex.Common.Interfaces
{
    public interface IAuthenticationService
    {
        /// <summary>
        /// Takes an array of key strings and asynchronously yields an SSOLoginResponse.
        /// </summary>
        Task<SSOLoginResponse> AuthenticateAsync(string[] keys);

        Task<bool> AuthLogOut();
    }
}
