/*
 * Asks for one page of a submission's status history for a user type.
 */
namespace CalbeNex.Models
{
    public class SubmissionHistoryRequest : RequestBase
    {
        public int OffSet { get; set; }
        public int PageSize { get; set; }
        public int UserTypeId { get; set; }
        public int ReqSubID { get; set; }
    }
}
