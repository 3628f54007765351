/*
 * Codes engagement statuses 1 to 6; the type's default, 0, matches no member.
 */
namespace CalbeNex.Common.Enums
{
    public enum EngagementStatusType
    {
        Draft = 1,
        Open = 2,
        PendingChangeRequest = 3,
        Complete_PeningInvoicing = 4,
        Closed = 5,
        ChangeRequestNegotiation = 6
    }
}
