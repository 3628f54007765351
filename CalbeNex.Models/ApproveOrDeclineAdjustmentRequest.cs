/*
 * Sends approve or decline decisions for several adjustment steps in one call.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
	public class ApproveOrDeclineAdjustmentRequest : RequestBase
    {
        public List<AdjustmentApprovalStep> AdjustmentApprovals { get; set; }
    }
}
