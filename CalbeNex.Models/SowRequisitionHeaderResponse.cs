/*
 * Carries the header of one SOW requisition from the server. Five of its fields are
 * CustomizedField objects; the rest are plain strings, an int and a bool.
 */
namespace CalbeNex.Models
{
    /// <summary>
    /// The header of a SOW requisition; customized fields carry their own caption and visibility.
    /// </summary>
    public class SowRequisitionHeaderResponse : ResponseBase
    {
        public CustomizedField EngagementName { get; set; }
        public CustomizedField BusinessUnit { get; set; }
        public CustomizedField EstimatedCost { get; set; }
        public CustomizedField SOWReqPriceList { get; set; }
        public CustomizedField VelvaNixContact { get; set; }
        public string ServiceClass { get; set; }
        public string ServiceProviderName { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// The start and end dates are held as strings, not DateTime, so any date comparison needs
        /// them parsed first.
        /// </summary>
        public string ReqStartDate { get; set; }
        public string ReqEndDate { get; set; }
        /// <summary>
        /// The status number and the status text are separate fields, and nothing here keeps them
        /// in step.
        /// </summary>
        public int ReqStatusID { get; set; }
        public string RequisitionStatus { get; set; }
        public bool PreIdentifiedReq { get; set; }
    }
}
