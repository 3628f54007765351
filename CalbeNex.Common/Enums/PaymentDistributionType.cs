/*
 * Ways a payment is split across accounts, coded 1 to 3.
 */
namespace CalbeNex.Common.Enums
{
    public enum PaymentDistributionType
    {
        Deposit_all_into_one_account = 1,
        Divide_by_percentage = 2,
        Deposit_fixed_amounts = 3,
    }
}
