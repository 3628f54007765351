/*
 * Response holding a candidate's details as one CustomizedField per field, covering names and
 * contact data through rates, availability flags and summary, plus flags for which sections and
 * buttons show. Each CustomizedField property is a reference left null unless the sender fills it,
 * so readers must handle null field by field. The three visibility flags and the two status and
 * submission IDs are plain values that default to false and zero.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class GetCandidateDetailsResponse : ResponseBase
    {
        [DataMember]
        public CustomizedField FirstName { get; set; }

        [DataMember]
        public CustomizedField MiddleName { get; set; }

        [DataMember]
        public CustomizedField LastName { get; set; }

        [DataMember]
        public CustomizedField ClientName { get; set; }

        [DataMember]
        public CustomizedField NationalID { get; set; }

        /// <summary>
        /// MonthAndDayOfBirth is a single CustomizedField like the rest; nothing in this type
        /// splits the month from the day.
        /// </summary>
        [DataMember]
        public CustomizedField MonthAndDayOfBirth { get; set; }

        [DataMember]
        public CustomizedField EmailAddress { get; set; }

        [DataMember]
        public CustomizedField Phone { get; set; }

        [DataMember]
        public CustomizedField AltPhone { get; set; }

        [DataMember]
        public CustomizedField Address1 { get; set; }

        [DataMember]
        public CustomizedField Address2 { get; set; }

        [DataMember]
        public CustomizedField PostalCode { get; set; }

        [DataMember]
        public CustomizedField City { get; set; }

        [DataMember]
        public CustomizedField Status { get; set; }

        [DataMember]
        public CustomizedField DateAvailable { get; set; }

        [DataMember]
        public CustomizedField ResourceCode { get; set; }

        [DataMember]
        public CustomizedField PreferredJobOrSkill { get; set; }

        /// <summary>
        /// These rates are CustomizedField, not decimal or string, so they need converting before
        /// they can be copied into the string rates of SubmitCandidateToRequisitionRequest.
        /// </summary>
        [DataMember]
        public CustomizedField BillRate { get; set; }

        [DataMember]
        public CustomizedField PayRate { get; set; }

        [DataMember]
        public CustomizedField Available { get; set; }

        [DataMember]
        public CustomizedField FormerContractor { get; set; }

        [DataMember]
        public CustomizedField FormerFTE { get; set; }

        [DataMember]
        public CustomizedField FormerSubContractor { get; set; }

        [DataMember]
        public CustomizedField Travel { get; set; }

        [DataMember]
        public CustomizedField OpenToDirectHire { get; set; }

        [DataMember]
        public CustomizedField Relocate { get; set; }

        [DataMember]
        public CustomizedField CandidateSummary { get; set; }

        [DataMember]
        public CustomizedField State { get; set; }

        [DataMember]
        public CustomizedField Country { get; set; }

        /// <summary>
        /// The visibility flags default to false, so a response that leaves them unset reports each
        /// one as not visible.
        /// </summary>
        [DataMember]
        public bool IsSubmitButtonVisible { get; set; }

        [DataMember]
        public bool IsCompetenciesVisible { get; set; }

        [DataMember]
        public bool IsCertificationsVisible { get; set; }

        [DataMember]
        public CustomizedField UniqueResourceID { get; set; }

        [DataMember]
        public CustomizedField Notes { get; set; }

        [DataMember]
        public CustomizedField PaycodeBillRatetypeID { get; set; }

        /// <summary>
        /// ReqSubID is an int here but a string in CandidateDetailsToSubmitCandidateResponse.
        /// </summary>
        [DataMember]
        public int ReqSubStatusID { get; set; }

        [DataMember]
        public int ReqSubID { get; set; }

    }
}
