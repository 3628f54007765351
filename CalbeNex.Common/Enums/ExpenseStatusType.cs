/*
 * Codes expense states as single bits from 1 to 2048; 2, 32, 64 and 128 have no member.
 */
namespace CalbeNex.Common.Enums
{
    public enum ExpenseStatusType
    {
        Saved = 1,
        Approved = 4,
        Processing = 8,
        Fully_Paid = 16,
        Declined = 256,
        Waiting_for_Manager_Approval = 512,
        Waiting_for_Receipt_Confirmation = 1024,
        Waiting_for_ZC_Approval = 2048
    }
}
