/*
 * Attachment owner options; Submission, numbered 1, is the only one.
 */
namespace CalbeNex.Common.Enums
{
    public enum AttachmentOwnerOption
    {
        Submission = 1
    }
}
