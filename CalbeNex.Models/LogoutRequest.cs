/*
 * Logout request that has no fields and no base class.
 */
namespace CalbeNex.Models
{
    public class LogoutRequest
    {       
    }
}
