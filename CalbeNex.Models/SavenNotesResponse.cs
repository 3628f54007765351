namespace CalbeNex.Models
{
    /// <summary>
    /// SaveNotesRequest
    /// </summary>
    public class SaveNotesDataRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets objectID
        /// </summary>
        public int ObjectID { get; set; }

        /// <summary>
        /// Gets/sets pkID
        /// </summary>
        public int PkID { get; set; }

        /// <summary>
        /// Gets/sets objectStatusID
        /// </summary>
        public int ObjectStatusID { get; set; }

        /// <summary>
        /// Gets/sets share with values
        /// </summary>
        public string ShareWith { get; set; }

        /// <summary>
        ///Get/sets emaillist value
        /// </summary>
        public string EmailList { get; set; }

        /// <summary>
        /// Gets/sets notes
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Gets/sets serviceLevelAgreement
        /// </summary>
        public bool ServiceLevelAgreement { get; set; }

        /// <summary>
        /// Gets/sets performanceDate
        /// </summary>
        public System.DateTime? PerformanceDate { get; set; }

        /// <summary>
        /// Gets/sets performanceTime
        /// </summary>
        public string PerformanceTime { get; set; }

        /// <summary>
        /// Gets/sets timeZoneID
        /// </summary>
        public int? TimeZoneID { get; set; }

        /// <summary>
        /// Gets/sets noteTypeID
        /// </summary>
        public int? NoteTypeID { get; set; }

        /// <summary>
        /// Gets/sets clientID
        /// </summary>
        public int? ClientID { get; set; }

        /// <summary>
        /// Gets/sets isSOWRequisition
        /// </summary>
        public bool IsSOWRequisition { get; set; }

        /// <summary>
        /// Gets/sets vendorID
        /// </summary>
        public int? VendorID { get; set; }
    }

    /// <summary>
    /// Saves the note data
    /// </summary>
    public class SaveNotesResponse : ResponseBase
    {
    }

}
