using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// ProvisionAcknowledgmentResponse response
    /// </summary>
    public class ProvisionAcknowledgmentResponse : ResponseBase
    {
        /// <summary>
        /// Get/sets datas for ProvisionAcknowledgmentList
        /// </summary>
        public ProvisionAcknowledgmentResponse()
        {
            // Starts empty so the acknowledgment screen can bind before data arrives; TotalCount
            // is set separately from this list.
            ProvisionAcknowledgmentList = new List<ProvisionAcknowledgment>();
        }
        /// <summary>
        /// Get/sets datas for ProvisionAcknowledgmentList
        /// </summary>
        public List<ProvisionAcknowledgment> ProvisionAcknowledgmentList { get; set; }

        /// <summary>
        /// Get/sets datas for TotalCount
        /// </summary>
        public int TotalCount { get; set; }
    }

}
