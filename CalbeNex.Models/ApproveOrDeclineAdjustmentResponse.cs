/*
 * Returns the IDs that succeeded as one string, not a list.
 */
namespace CalbeNex.Models
{
	public class ApproveOrDeclineAdjustmentResponse : ResponseBase
    {
        public string SuccessIDs { get; set; }
    }
}
