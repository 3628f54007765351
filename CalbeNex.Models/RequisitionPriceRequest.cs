namespace CalbeNex.Models
{
    /// <summary>
    /// Identifies the requisition and client whose pricing is loaded.
    /// </summary>
    public class RequisitionPriceRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the requisition identifier.
        /// </summary>
        /// <value>The requisition identifier.</value>
        public int RequisitionID { get; set; }

        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public int ClientID { get; set; }
    }
}
