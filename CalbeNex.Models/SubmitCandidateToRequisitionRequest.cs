/*
 * Request that submits a candidate to a requisition. It carries IDs for the candidate,
 * distribution, vendor, client, requisition and contacts, rates and markup as strings, the
 * visibility and requirement flags echoed from the candidate details response, and a list of
 * attachment mappings. Unlike the lists in the details response, the attachment list here has no
 * lazy default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class SubmitCandidateToRequisitionRequest : RequestBase
    {
        /// <summary>
        /// This starts as null, and nothing here creates the list, so a sender that never assigns
        /// AttachmentMapping sends null.
        /// </summary>
        private List<CandidateAttachmentMapping> _AttachmentMapping;
        [DataMember]
        public int ReqCandID { get; set; }

        [DataMember]
        public int ReqDistID { get; set; }

        [DataMember]
        public int ReqDistVendorID { get; set; }

        [DataMember]
        public int ClientID { get; set; }

        [DataMember]
        public int ReqID { get; set; }

        [DataMember]
        public string Notes { get; set; }

        /// <summary>
        /// The rates are strings, so parsing and validation happen outside this type, and an empty
        /// string is passed through unchanged.
        /// </summary>
        [DataMember]
        public string BillRate { get; set; }

        [DataMember]
        public string PayRate { get; set; }

        [DataMember]
        public bool IsDNRStatusActive { get; set; }

        [DataMember]
        public bool IsMspAlert { get; set; }

        [DataMember]
        public bool BillRateVisible { get; set; }

        [DataMember]
        public bool PayRateVisible { get; set; }

        [DataMember]
        public bool ReqSubClientRateVisible { get; set; }

        [DataMember]
        public bool FieldClientRateRequired { get; set; }

        [DataMember]
        public string ReqSubClientRate { get; set; }

        [DataMember]
        public string AdminFee { get; set; }

        [DataMember]
        public int ContactID { get; set; }

        [DataMember]
        public int ReqTypeID { get; set; }

        [DataMember]
        public int ClientManagerID { get; set; }

        [DataMember]
        public int MasterSupplierID { get; set; }

        [DataMember]
        public int ReqSubID { get; set; }

        [DataMember]
        public string BillRateLabel { get; set; }

        [DataMember]
        public string ReqSubClientRateLabel { get; set; }

        /// <summary>
        /// FixedSupplierMarkup is a string and SupplierMarkupRuleID is an int, matching the member
        /// types in CandidateDetailsToSubmitCandidateResponse.
        /// </summary>
        [DataMember]
        public string FixedSupplierMarkup { get; set; }

        [DataMember]
        public int SupplierMarkupRuleID { get; set; }

        [DataMember]
        public int JobClassID { get; set; }

        [DataMember]
        public List<CandidateAttachmentMapping> AttachmentMapping
        {
            get => _AttachmentMapping;
            set => _AttachmentMapping = value;
        }
    }
}
