using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the SOWRequisitionDetailRequest. String Class used with REST API
    /// </summary>
    public class SOWRequisitionDetailRequest : RequestBase
    {
        /// <summary>
        /// Gets or Sets Requisition id
        /// </summary>
        public int ReqID { get; set; }
    }

    /// <summary>
    /// Carries the same requisition id as SOWRequisitionDetailRequest. It is a separate type so
    /// that vendor detail calls can be told apart from manager detail calls.
    /// </summary>
    public class VendorSOWRequisitionDetailRequest : RequestBase
    {
        /// <summary>
        /// Gets or Sets Requisition id
        /// </summary>
        public int ReqID { get; set; }
    }

    /// <summary>
    /// Asks for the progress steps and history flags of one requisition for the given client.
    /// </summary>
    public class SOWRequisitionStepsRequest : RequestBase
    {
        /// <summary>
        /// Gets or Sets Requisition id
        /// </summary>
        public int ReqID { get; set; }
        /// <summary>
        /// Gets or Sets ClientID
        /// </summary>
        public int ClientID { get; set; }
    }
}
