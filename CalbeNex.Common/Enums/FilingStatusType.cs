/*
 * Codes tax filing statuses as single bits from 1 to 64; 0 has no member.
 */
namespace CalbeNex.Common.Enums
{
    public enum FilingStatusType
    {
        Married = 1,
        Single = 2,
        Exempt = 4,
        Married_but_withhold_at_a_higher_rate = 8,
        Head_of_Household = 16,
        Married_Filing_Jointly = 32,
        SingleMarried_Filing_Separately = 64
    }
}
