/*
 * Codes enrollment states; Invalid, 0, is the type's default value.
 */
namespace CalbeNex.Common.Enums
{
    public enum EnrollmentStatus
    {
        Invalid = 0,
        InProgress = 1,
        Pending_Review = 2,
        Completed = 4,
        Rejected = 8,
        Waiting_For_Export = 16,
        Waiting_For_Payroll_Import = 32,
        Holding = 512,
        /// <summary>
        /// 999 sets bits 1, 2, 4, 32 and 512, so bit tests for those states also match it.
        /// </summary>
        OfferDeclined = 999
    }
}
