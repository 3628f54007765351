using System;
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// GetApprovalItemRequest
    /// </summary>
    public class GetApprovalItemRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets MaxStartDate for Request
        /// </summary>
        public DateTime MaxStartDate { get; set; }

        /// <summary>
        /// Gets/sets MinStartDate
        /// </summary>
        public DateTime MinStartDate { get; set; }

        /// <summary>
        /// Gets/sets MaxEndDate
        /// </summary>
        public DateTime MaxEndDate { get; set; }

        /// <summary>
        /// Gets/sets MinEndDate
        /// </summary>
        public DateTime MinEndDate { get; set; }

        /// <summary>
        /// Gets/sets AmmendmentType
        /// </summary>
        public string AmmendmentType { get; set; }

        /// <summary>
        /// Gets/sets ApproverName
        /// </summary>
        public string ApproverName { get; set; }

        /// <summary>
        /// Gets/sets ApprovalFlowOrder
        /// </summary>
        public string ApprovalFlowOrder { get; set; }

        /// <summary>
        /// Gets/sets ApprovalFlowName
        /// </summary>
        public string ApprovalFlowName { get; set; }

        /// <summary>
        /// Gets/sets ResourceName
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets/sets EstimatedSpend
        /// </summary>
        public string EstimatedSpend { get; set; }

        /// <summary>
        /// Gets/sets ProjectID
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets ProjectName
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets/sets ProjectVersion
        /// </summary>
        public string ProjectVersion { get; set; }

        /// <summary>
        /// Gets/sets ResourceCode
        /// </summary>
        public string ResourceCode { get; set; }

        /// <summary>
        /// Gets/sets Page size
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Gets/sets Offset
        /// </summary>
        public int OffSet { get; set; }

        /// <summary>
        /// Gets/sets SortColumnName
        /// </summary>
        public string SortColumnName { get; set; }

        /// <summary>
        /// Gets/sets SortColumnText
        /// </summary>
        public string SortColumnText { get; set; }

        /// <summary>
        /// Gets/sets SortOrderByText
        /// </summary>
        public string SortOrderByText { get; set; }

        /// <summary>
        /// Sort in Ascending order
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }

        /// <summary>
        /// Gets/sets ClientID
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets/sets IsFilterByClientID
        /// </summary>
        public bool IsFilterByClientID { get; set; }

        /// <summary>
        /// Gets/sets OrgLevelID
        /// </summary>
        public int OrgLevelID { get; set; }

        /// <summary>
        /// Gets/sets BusinessUnit
        /// </summary>
        public string BusinessUnit { get; set; }

        /// <summary>
        /// Gets/sets Manager
        /// </summary>
        public string PrimaryManager { get; set; }


    }
    /// <summary>
    /// ProjectApproval
    /// </summary>
    public class ProjectApproval : ModelBase
    {
        /// <summary>
        /// Selected Action Type
        /// </summary>
        private ApprovalActionType _selectedActionType;
        /// <summary>
        /// Gets/sets AmmendmentType
        /// </summary>
        public string AmmendmentType { get; set; }

        /// <summary>
        /// Gets/sets ResourceName
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets/sets ApproverName
        /// </summary>
        public string ApproverName { get; set; }

        /// <summary>
        /// Gets/sets StartDate
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Gets/sets EndDate
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Gets/sets ProjectID
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets ProjectName
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets/sets ProjectVersion
        /// </summary>
        public string ProjectVersion { get; set; }

        /// <summary>
        /// Gets/sets ResourceCode
        /// </summary>
        public string ResourceCode { get; set; }

        /// <summary>
        /// Gets/sets ApprovalStepID
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Gets/sets ApprovalFlowName
        /// </summary>
        public string ApprovalFlowName { get; set; }

        /// <summary>
        /// Gets/sets ApprovalFlowOrder
        /// </summary>
        public string ApprovalFlowOrder { get; set; }

        /// <summary>
        /// Gets/sets ClientID
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets/sets Manager
        /// </summary>
        public string Manager { get; set; }

        /// <summary>
        /// Gets/sets Division
        /// </summary>
        public string Division { get; set; }

        /// <summary>
        /// Gets/sets BusinessUnit
        /// </summary>
        public CustomizedField BusinessUnit { get; set; }

        /// <summary>
        /// Gets/sets EstimatedSpend
        /// </summary>
        public CustomizedField EstimatedSpend { get; set; }

        /// <summary>
        /// Gets/sets NMIVisibility
        /// </summary>
        public bool NMIVisibility { get; set; }

        /// <summary>
        /// Gets/sets RequisitionTypeID
        /// </summary>
        public int RequisitionTypeID { get; set; }

        /// <summary>
        /// Gets/sets DisplayDetailLink
        /// </summary>
        private bool _displayDetailLink = true;
        /// <summary>
        /// Change-notifying through SetProperty so the detail link can be hidden on an item that is
        /// already bound.
        /// </summary>
        public bool DisplayDetailLink
        {
            get { return _displayDetailLink; }
            // Defaults to true, so the link shows unless something clears it.
            set { SetProperty(ref _displayDetailLink, value); }
        }

        /// <summary>
        /// Gets/sets SelectedActionType
        /// </summary>

        public ApprovalActionType SelectedActionType
        {
            // Backed by SetProperty so bound views refresh as the user picks an action for the
            // row; the default is the enum's zero value.
            get { return _selectedActionType; }
            set { SetProperty(ref _selectedActionType, value); }
        }
    }
    /// <summary>
    /// FilterWELNEVIKField class
    /// </summary>
    public class FilterWELNEVIKField
    {
        /// <summary>
        /// Gets/sets Caption
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets/sets IsVisible
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets/sets FieldID
        /// </summary>
        public int FieldID { get; set; }
    }
    /// <summary>
    /// GetApprovalItemResponse
    /// </summary>
    public class GetApprovalItemResponse : ResponseBase
    {
        /// <summary>
        /// Starts the approvals list empty so a page with no pending items still binds without a
        /// null check.
        /// </summary>
        public GetApprovalItemResponse()
        {
            // BusinessUnit is not initialised, so code that reads its Caption or IsVisible must
            // allow for null.
            projectApprovals = new List<ProjectApproval>();
        }

        /// <summary>
        /// Gets/sets ProjectApproval
        /// </summary>
        private List<ProjectApproval> projectApprovals;
        /// <summary>
        /// Exposed with a public setter, so a deserialized null can replace the empty list.
        /// </summary>
        public List<ProjectApproval> ProjectApprovals
        {
            get { return projectApprovals; }
            set { projectApprovals = value; }
        }

        /// <summary>
        /// Gets/sets BusinessUnit
        /// </summary>
        public FilterWELNEVIKField BusinessUnit { get; set; }

        /// <summary>
        /// Gets/sets RecordCount
        /// </summary>
        public int RecordCount { get; set; }

    }
}
