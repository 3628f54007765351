/*
 * Mirror of the customer-rate request: it pairs a customer rate with a requisition ID and is
 * answered with a supplier rate.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CalculateSupplierRateForCandidateSubmissionRequest : RequestBase
    {
        [DataMember]
        public decimal CustomerRate { get; set; }

        [DataMember]
        public int ReqID { get; set; }
    }
}
