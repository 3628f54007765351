/*
 * Request that adds no members beyond those it inherits from RequestBase.
 */
namespace CalbeNex.Models
{
    public class FilterManageSubmissionStatusRequest : RequestBase
    {
       
    }
}
