/*
 * Logout response that adds nothing to ResponseBase.
 */
namespace CalbeNex.Models
{
    public class LogOutResponse : ResponseBase
    {        
    }
}
