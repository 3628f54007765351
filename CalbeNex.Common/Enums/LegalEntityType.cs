/*
 * Codes two legal entities; values 6 and 2 are not sequential.
 */
namespace CalbeNex.Common.Enums
{
    public enum LegalEntityType
    {
        ZC_Canada = 6,
        VelvaNix_2 = 2
    }
}
