using System.Collections.Generic;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// Gets adjustment history for a service invoice
    /// </summary>
    public class AdjustmentHistoryRequest : RequestBase
    {
        /// <summary>
        /// Gets id of service invoice whose adjustment history to be fetched
        /// </summary>
        public int ServiceInvoiceID { get; set; }
    }

    /// <summary>
    /// Defines AdjustmentHistoryResponse
    /// </summary>
    public class AdjustmentHistoryResponse : ResponseBase
    {
        /// <summary>
        /// Created lazily by the getter below, so reading InvoiceAdjustments never returns null.
        /// </summary>
        private List<AdjustmentHistoryInfo> _InvoiceAdjustments;
        /// <summary>
        /// Gets and sets list of Adjustment information
        /// </summary>
        public List<AdjustmentHistoryInfo> InvoiceAdjustments
        {
            // The first read creates and stores an empty list. If the setter was given null, the
            // next read replaces it with a new empty list.
            get { return _InvoiceAdjustments ?? (_InvoiceAdjustments = new List<AdjustmentHistoryInfo>()); }
            set { _InvoiceAdjustments = value; }
        }
    }

    /// <summary>
    /// Defines the Adjustment Information
    /// </summary>
    public class AdjustmentHistoryInfo
    {
        /// <summary>
        /// Gets and Sets Adjustment Id
        /// </summary>
        public string AdjustmentId { get; set; }
        /// <summary>
        /// Gets and Sets Adjustment Date
        /// </summary>
        public string AdjustmentDate { get; set; }
        /// <summary>
        /// Gets and Sets Notes 
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// Gets and Sets Adjustment Reason
        /// </summary>
        public string AdjustmentReason { get; set; }
        /// <summary>
        /// Gets and Sets Adjustment Status
        /// </summary>
        public string AdjustmentStatus { get; set; }
        /// <summary>
        /// Gets and Sets Adjustment Amount
        /// </summary>
        public string AdjustmentAmount { get; set; }        
    }
}
