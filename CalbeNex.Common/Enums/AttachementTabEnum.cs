/*
 * Numbers the attachment tabs from 1: ALLTAB, ASSIGNEDTAB, UNASSIGNEDTAB.
 */
namespace CalbeNex.Common.Enums
{
    public enum AttachementTabEnum
    {
        ALLTAB = 1,
        ASSIGNEDTAB,
        UNASSIGNEDTAB
    }
}
