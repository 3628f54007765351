namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the properties of Veto Line item request
    /// </summary>
    public class SubmitVetoLineItemRequest : RequestBase
    {
        /// <summary>
        /// service invoice id
        /// </summary>
        public int ServiceInvoiceID { set; get; }

        /// <summary>
        /// veto reason lookup id
        /// </summary>
        public int ReasonForVetoValue { set; get; }

        /// <summary>
        /// service invoice detail id
        /// </summary>
        public int ServieInvoiceDetailID { set; get; }

        /// <summary>
        /// contact id
        /// </summary>
        public int ContactID { set; get; }

        /// <summary>
        /// client id
        /// </summary>
        public int ClientID { set; get; }
    }
}
