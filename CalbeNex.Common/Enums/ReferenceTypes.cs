/*
 * Reference kinds; Professional follows Personal implicitly, so it is 2.
 */
namespace CalbeNex.Common.Enums
{
    public enum ReferenceTypes
    {
        Personal = 1,
        Professional,
    }
}
