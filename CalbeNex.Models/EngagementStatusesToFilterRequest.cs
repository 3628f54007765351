/*
 * A request with no fields beyond those it inherits from RequestBase.
 */
namespace CalbeNex.Models
{
    public class EngagementStatusesToFilterRequest : RequestBase
    {

    }
}
