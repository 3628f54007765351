/*
 * Paged request for one vendor's submissions on a requisition, with Offset and PageSize choosing
 * the slice; PreferredLanguageID may be null when no language is given.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class RequisitionSubmissionsForSupplierRequest : RequestBase
    {
        [DataMember]
        public int ReqID { get; set; }

        [DataMember]
        public int VendorID { get; set; }

        [DataMember]
        public int? PreferredLanguageID { get; set; }

        [DataMember]
        public int Offset { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public int ClientID { get; set; }
    }
}
