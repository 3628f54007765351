/*
 * Request pairing a decimal supplier rate with a requisition ID; its matching response returns a
 * customer rate.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CalculateCustomerRateForCandidateSubmissionRequest: RequestBase
    {
        [DataMember]
        public decimal SupplierRate { get; set; }

        [DataMember]
        public int ReqID { get; set; }
    }
}
