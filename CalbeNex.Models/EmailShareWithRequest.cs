namespace CalbeNex.Models
{
    /// <summary>
    /// Autocomplete lookup of share or e-mail recipients.
    /// </summary>
    public class EmailShareWithRequest : RequestBase
    {
        public int ObjectID { get; set; }

        public int PKID { get; set; }

        public int ParentPKID { get; set; }

        public string ShareWith { get; set; }

        /// <summary>
        /// Gets or sets the search text value on change in our auto complete entry.
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the vendor ID.
        /// </summary>
        public int VendorID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Is From Sow Req].
        /// <para>This will be used to determine to get the members email of SOW requisition.</para>
        /// </summary>
        public bool IsFromSowReq { get; set; }
    }
}
