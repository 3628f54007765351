/*
 * One status change in a submission's history: new and previous status, reason, who changed it,
 * when as text, and notes.
 */
namespace CalbeNex.Models
{
    public class SubStatusHistory
    {
        public string NewStatus { get; set; }
        public string PreviousStatus { get; set; }
        public int StatusTrackID { get; set; }
        public string StatusReasonName { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedOn { get; set; }
        public string Notes { get; set; }
    }
}
