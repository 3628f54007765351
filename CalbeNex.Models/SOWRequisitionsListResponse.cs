using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Response for one page of the SOW requisitions list. RecordCount carries the total across all
    /// pages, so it can be larger than the number of items in SOWRequisitionsInfo.
    /// </summary>
    public class SOWRequisitionsListResponse:ResponseBase
    {
        private List<SOWRequisitionList> sowRequisitionsInfo;
        /// <summary>
        /// Initializes a new instance of SOWRequisitionsListResponse
        /// </summary>
        public SOWRequisitionsListResponse()
        {
            // The list starts empty rather than null, so callers can enumerate it at once. The
            // setter below still accepts null, which would undo this.
            sowRequisitionsInfo = new List<SOWRequisitionList>();
        }

        /// <summary>
        /// Gets or sets the SOW requisitions list
        /// </summary>
        public List<SOWRequisitionList> SOWRequisitionsInfo
        {
            get { return sowRequisitionsInfo; }
            set { sowRequisitionsInfo = value; }
        }

        /// <summary>
        /// Get or sets total SOW Requisitions list
        /// </summary>
        public int RecordCount { get; set; }
    }
}
