/*
 * Two empty request types that add no members to RequestBase.
 */
namespace CalbeNex.Models
{
    public class SOWTimesheetColumnsToSortRequest : RequestBase
    {
    }

    public class SOWTimesheetApprovalColumnsToSortRequest : RequestBase
    {
    }
}
