/*
 * One work-order row: customer, resource and project identity, document and envelope links,
 * signing status, and view and sign button flags. Signing state comes in several shapes: an int
 * Signed, a bool PendingSignature, and the strings IsPendingSignature and IsSigned. They are set
 * independently, and nothing here keeps them consistent.
 */
using System;

namespace CalbeNex.Models
{
    public class WorkOrder
    {
        public string Customer { get; set; }
        public int ClientID { get; set; }
        public string ResourceCode { get; set; }
        public int ResourceID { get; set; }
        public string ResouceName { get; set; }
        public string ResourceFirst { get; set; }
        public string ResourceLast { get; set; }
        public int ProjID { get; set; }
        public string ProjName { get; set; }
        public string ProjectVersion { get; set; }
        public int DocID { get; set; }
        /// <summary>
        /// AttachmentID, EnvelopID and ProjectAttachmentMappingID are nullable, so a row may lack
        /// any of them.
        /// </summary>
        public int? AttachmentID { get; set; }
        public Guid? EnvelopID { get; set; }
        public string Status { get; set; }
        public int Signed { get; set; }
        public string IsPendingSignature { get; set; }
        /// <summary>
        /// Both signed dates are kept as text, not DateTime.
        /// </summary>
        public string CustomerSignedDate { get; set; }
        public string SupplierSignedDate { get; set; }
        public bool RequireClientManagerSign { get; set; }
        public int Waived { get; set; }
        public int ProjStatusID { get; set; }
        public string ProjStatusDesc { get; set; }
        public int? ProjectAttachmentMappingID { get; set; }
        public string ProjectAmendment { get; set; }
        public bool IsArchived { get; set; }
        /// <summary>
        /// Sits on every row, apart from WorkOrdersResponse.RecordCount.
        /// </summary>
        public int TotalRecordCount { get; set; }
        public bool IsWorkOrderSigner { get; set; }
        public bool IsGDPRRemoved { get; set; }
        public bool PendingSignature { get; set; }
        public bool IsViewButton { get; set; }
        public bool IsSignButton { get; set; }
        public string IsSigned { get; set; }
    }
}
