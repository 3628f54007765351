/*
 * Request that picks a candidate's attachments by submission candidate, object and event
 * attachment IDs, with an IsResume flag.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateAttachmentRequest : RequestBase
    {
        [DataMember]
        public int ReqCandID { get; set; }

        [DataMember]
        public int ObjectID { get; set; }

        [DataMember]
        public int EventAttachmentID { get; set; }

        [DataMember]
        public bool IsResume { get; set; }
    }
}
