/*
 * Response carrying the candidate details used to fill a submission. It holds rates as strings,
 * flags that show or require the rate fields, labels, markup values, vendor contacts, customized
 * fields, and separate lists for resumes and other attachments. The two attachment lists are
 * created lazily on first read, so callers can add to them without a null check.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class CandidateDetailsToSubmitCandidateResponse : ResponseBase
    {
        /// <summary>
        /// These backing fields stay null until the getter or a setter fills them.
        /// </summary>
        private List<CandidateSubmissionAttachment> _MultiAttachmentsAttachementList;
        private List<CandidateSubmissionAttachment> _ResumeAttachementList;

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Rates and markups are strings rather than decimals, so parsing and formatting are left
        /// to whoever reads them.
        /// </summary>
        [DataMember]
        public string BillRate { get; set; }

        [DataMember]
        public string PayRate { get; set; }

        [DataMember]
        public string ReqSubClientRate { get; set; }

        [DataMember]
        public string AdminFee { get; set; }

        [DataMember]
        public int ContactID { get; set; }

        [DataMember]
        public string SubmittedMarkup { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public bool ReqMSPApprovalReqd { get; set; }

        [DataMember]
        public int JobClassID { get; set; }

        [DataMember]
        public string ReqSubID { get; set; }

        [DataMember]
        public bool IsDNRStatusActive { get; set; }

        [DataMember]
        public string MaxMarkup { get; set; }

        [DataMember]
        public bool ResumeRequired { get; set; }

        [DataMember]
        public bool RequireVendorToAcceptOffer { get; set; }

        [DataMember]
        public string SubmittedMarkupForFixedBillRateAndFixedMarkup { get; set; }

        /// <summary>
        /// These visibility and requirement flags pair with the members of the same names on
        /// SubmitCandidateToRequisitionRequest.
        /// </summary>
        [DataMember]
        public bool BillRateVisible { get; set; }

        [DataMember]
        public bool PayRateVisible { get; set; }

        [DataMember]
        public bool ReqSubClientRateVisible { get; set; }

        [DataMember]
        public bool FieldClientRateRequired { get; set; }

        [DataMember]
        public string ReqSubClientRateLabel { get; set; }

        [DataMember]
        public string BillRateLabel { get; set; }

        [DataMember]
        public string FixedSupplierMarkup { get; set; }

        [DataMember]
        public int SupplierMarkupRuleID { get; set; }

        /// <summary>
        /// VendorContactList and CustomizedFieldsCollection have no default and stay null unless
        /// they are set.
        /// </summary>
        [DataMember]
        public List<DropDownOptionItem> VendorContactList { get; set; }

        [DataMember]
        public List<CustomizedField> CustomizedFieldsCollection { get; set; }

        [DataMember]
        public bool IsMspAlert { get; set; }

        [DataMember]
        public bool IsCandidateSubmitted { get; set; }

        [DataMember]
        public bool IsMaxMarkupVisible { get; set; }

        [DataMember]
        public List<CandidateSubmissionAttachment> MultiAttachmentsAttachementList
        {
            // The getter replaces a null backing field, whether it was never set or was set to
            // null, with a new empty list, so it never returns null. For example, assigning null
            // and then reading Count gives 0.
            get => _MultiAttachmentsAttachementList ?? (_MultiAttachmentsAttachementList = new List<CandidateSubmissionAttachment>());
            set => _MultiAttachmentsAttachementList = value;
        }
        [DataMember]
        public List<CandidateSubmissionAttachment> ResumeAttachementList
        {
            // Follows the same lazy rule as MultiAttachmentsAttachementList but keeps its own
            // separate list.
            get => _ResumeAttachementList ?? (_ResumeAttachementList = new List<CandidateSubmissionAttachment>());
            set => _ResumeAttachementList = value;
        }
        [DataMember]
        public string RateInformationMessage { get; set; }
    }
}
