/*
 * Empty class with only an explicit parameterless constructor and no members.
 */
namespace CalbeNex.Models.Common
{
    public class UDFClass
    {
        public UDFClass() {}
    }
}
