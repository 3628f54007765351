/*
 * Request naming, by integer ID, the submission candidate, client and requisition whose details
 * are wanted.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class GetCandidateDetailsRequest : RequestBase
    {
        [DataMember]
        public int ReqCandID { get; set; }

        [DataMember]
        public int ClientID { get; set; }

        [DataMember]
        public int ReqID { get; set; }
    }
}
