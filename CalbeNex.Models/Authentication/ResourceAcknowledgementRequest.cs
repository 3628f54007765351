/*
 * Request contract with no fields of its own; everything it sends comes from RequestBase.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models.Authentication
{
    [DataContract]
    public class ResourceAcknowledgementRequest : RequestBase
    {
    }
}
