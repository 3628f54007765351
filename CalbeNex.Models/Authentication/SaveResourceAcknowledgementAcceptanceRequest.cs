/*
 * Request that sends one resource acknowledgement message along with the fields it inherits from
 * RequestBase.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models.Authentication
{
    public class SaveResourceAcknowledgementAcceptanceRequest : RequestBase
    {
        [DataMember]
        public ResourceAcknowledgementMessage ResourceAcknowledgementMessage { get; set; }
    }
}
