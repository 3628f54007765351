using System.Collections.Generic;
using CalbeNex.Common;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// Contains project data for approval/decline
    /// </summary>
    public class GetProjectApproveDeclineRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets contact id
        /// </summary>
        public int ContactID { get; set; }

        /// <summary>
        /// Starts empty so callers can queue several projects with Add and send approval or decline
        /// actions in one request.
        /// </summary>
        public GetProjectApproveDeclineRequest()
        {
            // Each ProjectDetails entry carries its own action type, reason and note, so a single
            // request may mix actions.
            ProjectApprovalActions = new List<ProjectDetails>();
        }

        /// <summary>
        /// Gets/sets Users email address
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets/sets actionID
        /// </summary>
        public int ActionID { get; set; }

        /// <summary>
        /// Gets/sets projects for approve or decline
        /// </summary>
        public List<ProjectDetails> ProjectApprovalActions { get; set; }
    }

    /// <summary>
    /// Response for approve or decline action
    /// </summary>
    public class GetProjectApproveDeclineResponse : ResponseBase
    {
        /// <summary>
        /// Gets/sets success ids
        /// </summary>
        public string SuccessIDs { get; set; }
    }

    /// <summary>
    /// project to approve/decline
    /// </summary>
    public class ProjectDetails
    {
        /// <summary>
        /// Gets/sets project id for the action
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets project version for the action
        /// </summary>
        public string ProjectVersion { get; set; }

        /// <summary>
        /// Gets/sets project Name for the action
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets/sets approval setp id
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Gets/sets selected reason for decline
        /// </summary>
        public int RejectionReasonID { get; set; }

        /// <summary>
        /// Gets/sets note
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Gets/sets selected project status
        /// </summary>
        public int SelectedProjStatusID { get; set; }

        /// <summary>
        /// Gets/sets actual end date
        /// </summary>
        public System.DateTime? ActualEndDate { get; set; }

        /// <summary>
        /// Gets/sets action type
        /// </summary>
        public ApprovalActionType SelectedActionType { get; set; }
    }
}
