/*
 * Response that reports whether a resource acknowledgement is still pending, together with the
 * acknowledgement message itself.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models.Authentication
{
    [DataContract]
    public class ResourceAcknowledgementResponse : ResponseBase
    {
        [DataMember]
        public ResourceAcknowledgementMessage ResourceAcknowledgementMessage { get; set; }

        [DataMember]
        public bool IsResourceAcknowledgementPending { get; set; }
    }
}
