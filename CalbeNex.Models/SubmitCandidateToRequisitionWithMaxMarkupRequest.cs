/*
 * Alternate submission request that repeats most of the IDs, rates and flags of
 * SubmitCandidateToRequisitionRequest. In place of that type's attachment mappings, client rate,
 * admin fee and markup fields, it carries a full ReqSubmissionCustom. The two types share no base
 * beyond RequestBase, so a field added to one does not appear in the other.
 */
using System.Runtime.Serialization;

namespace CalbeNex.Models
{
    [DataContract]
    public class SubmitCandidateToRequisitionWithMaxMarkupRequest : RequestBase
    {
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
        /// BillRate and PayRate are strings here as well, separate from any rate held inside
        /// ReqSubmissionCustom.
        /// </summary>
        [DataMember]
        public string BillRate { get; set; }

        [DataMember]
        public string PayRate { get; set; }

        [DataMember]
        public bool BillRateVisible { get; set; }

        [DataMember]
        public bool PayRateVisible { get; set; }

        [DataMember]
        public bool ReqSubClientRateVisible { get; set; }

        [DataMember]
        public bool FieldClientRateRequired { get; set; }

        [DataMember]
        public bool IsMspAlert { get; set; }

        [DataMember]
        public bool IsDNRStatusActive { get; set; }

        [DataMember]
        public int ClientManagerID { get; set; }

        [DataMember]
        public int MasterSupplierID { get; set; }

        [DataMember]
        public int ReqSubID { get; set; }

        [DataMember]
        public int ReqTypeID { get; set; }

        [DataMember]
        public int ContactID { get; set; }

        [DataMember]
        public string BillRateLabel { get; set; }

        [DataMember]
        public string ReqSubClientRateLabel { get; set; }

        /// <summary>
        /// ReqSubmissionCustom has no default and stays null unless the sender sets it.
        /// </summary>
        [DataMember]
        public ReqSubmissionCustom ReqSubmissionCustom { get; set; }
    }
}
