/*
 * Boolean flags, one per project action such as status change, amendment, approvals, owner,
 * schedule, recruitment or supplier work-order signing. Every flag defaults to false, so a new
 * instance has all of them off.
 */
namespace CalbeNex.Models
{
    public class ProjectsPermissionMatrix
    {
        public bool ProjectsManageChangeStatus { get; set; }
        public bool ProjectsManageAmendment { get; set; }
        public bool ProjectsManageRefresh { get; set; }
        public bool ProjectsManageResourceReview { get; set; }
        public bool ProjectsManageUpdate { get; set; }
        public bool ProjectsManageApprovals { get; set; }
        public bool ProjectsManageAttachment { get; set; }
        public bool ProjectsManageProjectNotes { get; set; }
        public bool ProjectsManageProjectOwner { get; set; }
        public bool ProjectsManageProvisioning { get; set; }
        public bool ProjectsManageSchedule { get; set; }
        public bool ProjectsManageTrackCode { get; set; }
        public bool ProjectsManageSaveResourceRecruitment { get; set; }
        public bool ProjectsManageSignSupplierWorkOrder { get; set; }
        
    }
}
