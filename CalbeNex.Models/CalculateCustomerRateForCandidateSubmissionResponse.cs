/*
 * Response carrying one customer rate, as a decimal, back to the caller.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CalculateCustomerRateForCandidateSubmissionResponse : ResponseBase
    {
        [DataMember]
        public decimal CustomerRate { get; set; }
    }
}
