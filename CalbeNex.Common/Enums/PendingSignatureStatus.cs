/*
 * Which document awaits signature, the SOW or a change request, coded 1 and 2.
 */
namespace CalbeNex.Common.Enums
{
    public enum PendingSignatureStatus
    {
        PendingSOWSignature = 1,
        PendingChangeRequestSignature = 2
    }
}
