/*
 * Custom field object types; Req, numbered 1, is the only one.
 */
namespace CalbeNex.Common.Enums
{
    public enum CustomFieldObjectType
    {
        Req = 1
    }
}
