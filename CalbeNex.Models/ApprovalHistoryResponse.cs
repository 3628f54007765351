/*
 * Returns approval history items in an ObservableCollection, with RecordCount given separately
 * from the collection's own count.
 */
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
	public class ApprovalHistoryResponse : ResponseBase
    {
        ObservableCollection<ApprovalItem> approvalItems;
        /// <summary>
        /// Starts empty, so callers can add items without a null check.
        /// </summary>
        public ApprovalHistoryResponse()
        {
            approvalItems = new ObservableCollection<ApprovalItem>();
        }

        public ObservableCollection<ApprovalItem> ApprovalItems
        {
            get { return approvalItems; }
            set { approvalItems = value; }
        }

        public int RecordCount { get; set; }
    }
}
