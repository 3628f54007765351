/*
 * Adds no members to ResponseBase, so only the base fields come back.
 */
namespace CalbeNex.Models
{
    public class InsertOrUpdateProxyManagerResponse : ResponseBase
    {
    }
}
