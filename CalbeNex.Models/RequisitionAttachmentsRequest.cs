namespace CalbeNex.Models
{
    /// <seealso cref="CalbeNex.Models.RequestBase" />
    public class RequisitionAttachmentsRequest:RequestBase
    {

        /// <summary>
        /// Gets or sets the requisition identifier.
        /// </summary>
        /// <value>The requisition identifier.</value>
        public int RequisitionID { get; set; }

        /// <summary>
        /// PageSize and OffSet page the attachments; OffSet is spelled with a capital S, unlike
        /// other requests.
        /// </summary>
        public int PageSize { get; set; }

        public int OffSet { get; set; }
    }
}
