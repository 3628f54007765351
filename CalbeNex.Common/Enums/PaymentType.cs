/*
 * Payment methods for pay, coded 1 and 2; 0 matches no member.
 */
namespace CalbeNex.Common.Enums
{
    public enum PaymentType
    {
        Direct_Deposit = 1,
        Payroll_Pay_Card = 2,
    }
}
