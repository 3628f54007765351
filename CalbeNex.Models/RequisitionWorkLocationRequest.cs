namespace CalbeNex.Models
{
    /// <summary>
    /// Identifies the requisition and client whose work location is loaded.
    /// </summary>
    public class RequisitionWorkLocationRequest : RequestBase
    {
       
        /// <summary>
        /// Gets or sets the req identifier.
        /// </summary>
        /// <value>The req identifier.</value>
        public int ReqID { get; set; }
        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public int ClientID { get; set; }
    }
}
