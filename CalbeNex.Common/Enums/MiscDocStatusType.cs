/*
 * Numbers miscellaneous document states 1 to 7 in order; 0 names none.
 */
namespace CalbeNex.Common.Enums
{
    public enum MiscDocStatusType
    {
        Saved = 1,
        Waiting_for_MSP_Processing = 2,
        Approved = 3,
        Rejected = 4,
        PendingApproval = 5,
        AwaitingAXImport = 6,
        FullyPaid = 7
    }
}
