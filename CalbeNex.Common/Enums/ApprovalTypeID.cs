/*
 * Numbers approval kinds: StaffAugRequisition is 1, SOWRequisition is 2.
 */
namespace CalbeNex.Common.Enums
{
    public enum ApprovalTypeID
    {
        StaffAugRequisition = 1,
        SOWRequisition = 2
    }
}
