/*
 * An empty request type; all of its content comes from RequestBase.
 */
namespace CalbeNex.Models
{
    public class InitializeDocuSignRequest : RequestBase
    {
    }
}
