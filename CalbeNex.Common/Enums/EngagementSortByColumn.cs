/*
 * Codes two engagement sort choices; declared order differs from value order.
 */
namespace CalbeNex.Common.Enums
{
    public enum EngagementSortByColumn
    {
        ApprovedEngament = 2,
        ManageEngagment = 1
    }

}
