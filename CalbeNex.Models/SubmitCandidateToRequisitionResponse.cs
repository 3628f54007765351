/*
 * Result of a submission, carrying a display message with a confirmation flag, a service method
 * name, DNR and MSP alert flags, and the resulting submission record.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class SubmitCandidateToRequisitionResponse : ResponseBase
    {
        [DataMember]
        public string DisplayMessage { get; set; }

        [DataMember]
        public bool ShowConfirmationMessage { get; set; }

        [DataMember]
        public string ServiceMethod { get; set; }

        [DataMember]
        public bool IsDNRStatusActive { get; set; }

        [DataMember]
        public bool IsMspAlert { get; set; }

        [DataMember]
        public ReqSubmissionCustom ReqSubmissionCustom { get; set; }
    }
}
