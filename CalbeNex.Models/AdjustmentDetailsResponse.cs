/*
 * Returns an adjustment's detail lines with two flags for showing bill and pay rates.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
	public class AdjustmentDetailsResponse : ResponseBase
    {
        List<AdjustmentDetails> adjustmentDetails;
        /// <summary>
        /// The list starts empty, so readers need no null check unless the setter is given null.
        /// </summary>
        public AdjustmentDetailsResponse()
        {
            adjustmentDetails = new List<AdjustmentDetails>();
        }

        public List<AdjustmentDetails> AdjustmentDetails
        {
            get { return adjustmentDetails; }
            set { adjustmentDetails = value; }
        }

        public bool ShouldDisplayBillRate { get; set; }
        public bool ShouldDisplayPayRate { get; set; }
        
    }
}
