namespace CalbeNex.Models
{
    /// <summary>
    /// One SOW requisition row of the requisition list.
    /// </summary>
    public class SOWRequisitionList
    {
        public int ReqID { get; set; }
        public string ReqName { get; set; }
        public int ReqTypeID { get; set; }
        public string ReqTypeName { get; set; }
        public int RequisitionTypeID { get; set; }
        public string ServiceClassification { get; set; }
        public CustomizedField EstimatedCost { get; set; }
        public string ReqStartDate { get; set; }
        public string ReqEndDate { get; set; }
        public int ReqStatusID { get; set; }
        public string ReqStatus { get; set; }
        public bool CanView { get; set; }
        public bool RequireManagerSOWSignature { get; set; }
        public bool RequireServiceProviderSOWSignature { get; set; }
        /// <summary>
        /// Set by the list from the two signature flags when it is opened from "action required".
        /// </summary>
        public bool ShowPendingSignatureIcon { get; set; }
        public bool IsDetailVisiible { get; set; }
    }
}
