namespace CalbeNex.Models
{
    /// <summary>
    /// Request for the service invoice activity list
    /// </summary>
    public class ServiceInvoiceActivitListRequest : RequestBase
    {
        /// <summary>
        /// Gets and sets the ClientID
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets and sets the RequisitionTypeID
        /// </summary>
        public int RequisitionTypeID { get; set; }
        /// <summary>
        /// Gets and sets the EngagementID
        /// </summary>
        public int EngagementID { get; set; }
        /// <summary>
        /// Gets and sets the SortString
        /// </summary>
        public string SortString { get; set; }
        /// <summary>
        /// Gets and sets the PageSize
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// Gets and sets the Offset
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Gets and sets the FilterData
        /// </summary>
        public FilterData FilterData { get; set; }
    }

}
