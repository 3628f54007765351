/*
 * Returns one batch of matching adjustments with the seven Hide flags also found in
 * AdjustmentProperties and a RecordCount separate from the list's own count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
	public class FilterAdjustmentsForApprovalResponse : ResponseBase
    {
        /// <summary>
        /// The list starts empty, so it is not null unless the setter replaces it.
        /// </summary>
        public FilterAdjustmentsForApprovalResponse()
        {
            AdjustmentInfo = new List<ApproveAdjustmentInfo>();
        }

        public List<ApproveAdjustmentInfo> AdjustmentInfo { get; set; }
        public bool HideResource { get; set; }
        public bool HideProject { get; set; }
        public bool HideEngagement { get; set; }
        public bool HideProjectEngagement { get; set; }
        public bool HideSupplier { get; set; }
        public bool HideServiceProvider { get; set; }
        public bool HideSupplierServiceProvider { get; set; }
        public int RecordCount { get; set; }
    }
}
