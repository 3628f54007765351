/*
 * Boolean flags, one per engagement action such as save, review, status change, approvals,
 * attachments or service invoices. Each flag defaults to false, so a new instance has every flag
 * off.
 */
namespace CalbeNex.Models
{
    public class EngPermissionMatrix
    {
        public bool EngManageServiceProviderContact { get; set; }
        public bool EngagementSave { get; set; }
        public bool EngagementReview { get; set; }
        public bool EngChangeRequest { get; set; }
        public bool EngChangeStatus { get; set; }
        public bool EngMangeReqOwner { get; set; }
        public bool EngManageMilestone { get; set; }
        public bool EngManageApproval { get; set; }
        public bool EngManageTrackCode { get; set; }
        public bool EngManageAttachment { get; set; }
        public bool EngManageProvisioning { get; set; }
        public bool EngManageServiceInvoice { get; set; }
    }
}
