namespace CalbeNex.Models
{
    /// <summary>
    /// Request for the data behind the add-note form.
    /// </summary>
    public class AddNotesDataRequest: RequestBase
    {
        public int ObjectID { get; set; }

        public int PKID { get; set; }

        public int ParentPKID { get; set; }

        public int ReqTypeID { get; set; }

        /// <summary>
        /// Null when no distribution applies.
        /// </summary>
        public int? ReqDistID { get; set; }

        public bool PreIdentifiedReq { get; set; }

        public int ClientID { get; set; }

        public int RequisitionTypeID { get; set; }

        public int ObjectStatusID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is SOW Requisition?.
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
    }
}
