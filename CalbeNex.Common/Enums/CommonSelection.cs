/*
 * Numbers five selections from 1: Supplier through MiscDocuments, in order.
 */
namespace CalbeNex.Common.Enums
{
    public enum CommonSelection
    {
        Supplier = 1,
        Status,
        Resume,
        Attachment,
        MiscDocuments
    }
}
