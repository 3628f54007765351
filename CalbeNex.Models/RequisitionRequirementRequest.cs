namespace CalbeNex.Models
{
    /// <summary>
    /// Identifies the requisition whose description and requirements are loaded.
    /// </summary>
    public class RequisitionRequirementRequest : RequestBase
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
