/*
 * One approval history entry; StatusChangeOn is a string here, unlike the nullable DateTime filter
 * of the same name in ApprovalHistoryRequest, so it is not parsed.
 */
namespace CalbeNex.Models
{
	public class ApprovalItem
    {
        public string ApproverName { get; set; }
        public string ApprovalBrowserString { get; set; }
        public int ApprovalMethodID { get; set; }
        public string ApproverEmail { get; set; }
        public string ApprovalFlowName { get; set; }
        public string ApprovalMethodName { get; set; }
        public int ApprovalStatusID { get; set; }
        public string StatusChangeOn { get; set; }
        public string ApprovalStatusName { get; set; }
    }
}
