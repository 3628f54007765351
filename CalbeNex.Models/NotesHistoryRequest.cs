namespace CalbeNex.Models
{
    /// <summary>
    /// Paged request for note history with requisition context.
    /// </summary>
    public class NotesHistoryRequest: RequestBase
    {
        public int ObjectID { get; set; }

        public int PKID { get; set; }

        public int OffSet { get; set; }

        public int PageSize { get; set; }

        public int ClientID { get; set; }

        public int RequisitionTypeID { get; set; }

        /// <summary>
        /// <para>Indicates whether the current requisition is PI requisition or not.</para>
        /// </summary>
        public bool IsPIReq { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the requisition is SOW Requisition.
        /// </summary>
        public bool IsSOWRequisition { get; set; }

        /// <summary>
        /// Gets or sets the object subtype ID.
        /// </summary>
        public int? ObjectSubtypeID { get; set; }

        /// <summary>
        /// Gets or sets the request ID.
        /// </summary>
        public int ReqID { get; set; }

        /// <summary>
        /// Gets or sets the Vendor ID.
        /// </summary>
        public int? VendorID { get; set; }

        /// <summary>
        /// Gets or sets the requisition distribution ID.
        /// </summary>
        public int? ReqDistID { get; set; }

        /// <summary>
        /// The user's ID is an int here, while UserDossierDetails uses a Guid.
        /// </summary>
        public int UserTypeID { get; set; }

        public int UserID { get; set; }

        /// <summary>
        /// The PreferredLanguageID.
        /// </summary>
        public int UserPreferredLanguageID { get; set; }

        /// <summary>
        /// The PreferredCultureLanguageID.
        /// </summary>
        public int UserPreferredCNLanguageID { get; set; } 
    }
}
