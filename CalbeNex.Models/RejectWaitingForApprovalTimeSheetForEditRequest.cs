/*
 * Identifies a timesheet awaiting approval by client, contact and timesheet ID.
 */
namespace CalbeNex.Models
{
    public class RejectWaitingForApprovalTimeSheetForEditRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public int TimeSheetID { get; set; }
    }
}
