/*
 * Paged request for a submission candidate's certifications; OffSet and PageSize choose the slice,
 * and the response reports RecordCount.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateCertificationsRequest : RequestBase
    {
        [DataMember]
        public int ReqCandID { get; set; }

        [DataMember]
        public int OffSet { get; set; }

        [DataMember]
        public int PageSize { get; set; }
    }
}
