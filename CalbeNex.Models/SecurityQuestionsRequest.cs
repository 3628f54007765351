/*
 * Adds no members, so only what RequestBase defines is sent.
 */
namespace CalbeNex.Models
{
    public class SecurityQuestionsRequest : RequestBase
    {
    }
}
