/*
 * Interview statuses of a submission, fixed codes 14 to 16 declared out of order.
 */
namespace CalbeNex.Common.Enums
{
    public enum Req_SubmissionStatus
    {
        Client_Interview_Request = 14,
        Scheduled_Interview = 16,
        Supplier_Interview_Request = 15
    }
}
