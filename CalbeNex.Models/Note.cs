namespace CalbeNex.Models
{
    /// <summary>
    /// Keys and context for the notes of one requisition object.
    /// </summary>
    public class Note
    {
        public int ObjectID { get; set; }

        public int PKID { get; set; }

        public int ParentPKID { get; set; }

        /// <summary>
        /// Nullable, so notes that have no distribution leave it null.
        /// </summary>
        public int? ReqDistID { get; set; }

        /// <summary>
        /// OffSet and PageSize page the notes list.
        /// </summary>
        public int OffSet { get; set; }

        public int PageSize { get; set; }

        public int ClientID { get; set; }

        public int RequisitionTypeID { get; set; }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the requisition is PI requisition or not?</para>
        /// </summary>
        public bool IsPIReq { get; set; }

        public int ObjectStatusID { get; set; }

        public string NotesTitle { get; set; }

        /// <summary>
        /// Gets or sets the request Sub ID.
        /// </summary>
        public int ReqSubID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the object is SOW Requisition.
        /// </summary>
        public bool IsSOWRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Hide Buttons].
        /// </summary>
        public bool HideButtons { get; set; }

        /// <summary>
        /// Gets or sets the Object Subtype ID.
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
        /// Gets or sets a value indicating whether [Show Add Note Button].
        /// </summary>
        public bool ShowAddNoteButton { get; set; }
    }
}
