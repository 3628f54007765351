/*
 * Project statuses, each a distinct power of two, so every status holds its own single bit;
 * Terminated takes 64, between Submitted and NeedMoreInformation.
 */
namespace CalbeNex.Common.Enums
{
    public enum ProjectStatusType
    {
        Draft = 1,
        Active = 2,
        Declined = 4,
        Pending_Close = 8,
        Closed = 16,
        Submitted = 32,
        NeedMoreInformation = 128,
        Pending_Start = 256,
        Pending_Signature = 512,
        Invalid = 1024,
        Obsolete = 2048,
        Terminated = 64
    }
}
