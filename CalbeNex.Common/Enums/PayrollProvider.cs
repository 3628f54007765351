/*
 * Payroll provider codes; 4 to 6 name no member, Ceredian is 7.
 */
namespace CalbeNex.Common.Enums
{
    public enum PayrollProvider
    {
        Ultimate = 1,
        ADP_Canada = 2,
        ADP_UK = 3,
        Ceredian = 7,
    }
}
