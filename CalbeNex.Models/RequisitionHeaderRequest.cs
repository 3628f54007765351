using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class RequisitionHeaderRequest : RequestBase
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


        /// <summary>
        /// Gets or sets the contact identifier.
        /// </summary>
        /// <value>The contact identifier.</value>
        public int ContactID { get; set; }

        /// <summary>
        /// Nullable counts let the caller leave them out when they are not known.
        /// </summary>
        public int? Requested { get; set; }

        public int? Submits { get; set; }

        public int? OfferAccepted { get; set; }
		
		/// <summary>
		/// Asks for names in first then last order.
		/// </summary>
		public bool IsFirstLastFormat { get; set; }
    }
}
