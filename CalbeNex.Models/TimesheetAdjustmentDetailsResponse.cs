/*
 * Returns the adjustment summary with bill and pay rate display flags and the division and
 * business unit.
 */
namespace CalbeNex.Models
{
	public class TimesheetAdjustmentDetailsResponse : ResponseBase
    {
        public TimesheetAdjustmentDetails TimesheetAdjustmentDetails { get; set; }
        public bool ShouldDisplayBillRate { get; set; }
        public bool ShouldDisplayPayRate { get; set; }
        public string Division { get; set; }
        public string BusinessUnit { get; set; }
    }
}
