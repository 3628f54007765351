/*
 * Response carrying one supplier rate, as a decimal, back to the caller.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CalculateSupplierRateForCandidateSubmissionResponse : ResponseBase
    {
        [DataMember]
        public decimal SupplierRate { get; set; }
    }
}
