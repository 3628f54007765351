/*
 * Entity object type filters; Common, numbered 1, is the only one.
 */
namespace CalbeNex.Common.Enums
{
    public enum EntityObjectTypeFilters
    {
        Common = 1
    }
}
