namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the properties of Update ServiceInvoice LineItem TrackCode request
    /// </summary>
    public class UpdateServiceInvoiceLineItemTrackCodeRequest : RequestBase
    {
        /// <summary>
        /// service invoice detail id
        /// </summary>
        public int ServiceInvoiceDetailID { set; get; }

        /// <summary>
        /// track code id
        /// </summary>
        public int TrackCodeID { set; get; }

        /// <summary>
        /// tax track code id
        /// </summary>
        public int TaxTrackCodeID { set; get; }


        /// <summary>
        /// engagement id
        /// </summary>
        public int EngagementID { set; get; }


        /// <summary>
        /// contact id
        /// </summary>
        public int ContactID { set; get; }
    }
}
