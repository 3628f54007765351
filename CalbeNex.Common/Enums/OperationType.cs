/*
 * Operation kinds with explicit codes 2 to 4; 0 names no member.
 */
namespace CalbeNex.Common.Enums
{
    public enum OperationType
    {
        Add=2,
        Edit=3,
        Copy=4
    }
}
