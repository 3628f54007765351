/*
 * Request that withdraws a submission, identified by its submission, client, requisition,
 * distribution and contact IDs, together with a status change ID and a reason comment. All IDs are
 * non-nullable ints, so any left unset are sent as 0.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class WithdrawCandidateFromRequisitionRequest : RequestBase
    {
        [DataMember]
        public int StatusChangeID { get; set; }

        [DataMember]
        public string StatusReasonComment { get; set; }

        [DataMember]
        public int ReqSubID { get; set; }

        [DataMember]
        public int ClientID { get; set; }

        [DataMember]
        public int ReqID { get; set; }

        [DataMember]
        public int ReqDistID { get; set; }

        [DataMember]
        public int ContactID { get; set; }
    }
}
