using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Response class to get Misc Document information
    /// </summary>
    public class VendorMiscDocumentResponse : ResponseBase
    {
        /// <summary>
        /// Created up front so an empty page yields an empty list instead of null.
        /// </summary>
        public VendorMiscDocumentResponse()
        {
            VendorMiscDocuments = new List<MiscDocumentInfo>();
        }

        /// <summary>
        /// Property to get or set Vendor Misc Document go get or set
        /// </summary>
        private List<MiscDocumentInfo> _vendorMiscDocuments;

        public List<MiscDocumentInfo> VendorMiscDocuments
        {
            get
            {
                return _vendorMiscDocuments;
            }
            set
            {
                _vendorMiscDocuments = value;
            }
        }

        /// <summary>
        /// Total matches across all pages, not the size of this page; used to decide when to stop
        /// paging.
        /// </summary>
        public int RecordCount { get; set; }
    }
}
