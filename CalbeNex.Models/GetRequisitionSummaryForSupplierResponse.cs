/*
 * Returns a requisition summary as customized fields covering identity, description, business
 * unit, reference numbers, dates, contact and duration. A few values are plain types and one is a
 * nested ManagedProject.
 */
using CalbeNex.Models;

namespace CalbeNex.Models
{
    public class GetRequisitionSummaryForSupplierResponse : ResponseBase
    {
        public CustomizedField RequisitionID { get; set; }
        public CustomizedField RequisitionName { get; set; }
        public CustomizedField Description { get; set; }
        public CustomizedField BusinessUnit { get; set; }
        public CustomizedField PONumber { get; set; }
        public CustomizedField ReferenceNumber { get; set; }
        public CustomizedField StartDate { get; set; }
        public CustomizedField EndDate { get; set; }
        public CustomizedField SubmitProposalsByDate { get; set; }
        public CustomizedField VelvaNixContact { get; set; }
        public CustomizedField VelvaNixEmail { get; set; }
        /// <summary>
        /// These three are plain values rather than CustomizedField, so they carry no field
        /// settings and default to zero or false when unset.
        /// </summary>
        public int ReqTypeID { get; set; }
        public bool PreIdentifiedReq { get; set; }
        public ManagedProject ManagedProject { get; set; }
        public int ReqStatusID { get; set; }
        /// <summary>
        /// A combined name-and-ID field kept next to the separate RequisitionName and RequisitionID
        /// fields.
        /// </summary>
        public CustomizedField ReqNameAndReqID { get; set; }
        public CustomizedField Duration { get; set; }
    }
}
