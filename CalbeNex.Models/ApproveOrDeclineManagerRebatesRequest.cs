using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// Request class for approving or declining of manager rebates
    /// </summary>
    public class ApproveOrDeclineManagerRebatesRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the action type ID
        /// </summary>
        public int ActionTypeID { get; set; }

        /// <summary>
        /// Gets or sets the list of rebates
        /// </summary>
        public List<ManagerApprovalRebate> Rebates { get; set; }

        /// <summary>
        /// Gets or sets the client ID
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether decline reasons are available or not
        /// </summary>
        public bool IsDeclineReasonsAvailable { get; set; }
    }

    /// <summary>
    /// Class for defining the attributes of a manager approval rebate
    /// </summary>
    public class ManagerApprovalRebate
    {
        /// <summary>
        /// Gets or sets the rebate ID
        /// </summary>
        public int RebateID { get; set; }

        /// <summary>
        /// Gets or sets the rebate plan master name
        /// </summary>
        public string RebatePlanMasterName { get; set; }

        /// <summary>
        /// Gets or sets the formatted start date
        /// </summary>
        public string FormattedStartDate { get; set; }

        /// <summary>
        /// Gets or sets the approval step ID
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Gets or sets the reasons ID
        /// </summary>
        public int? ReasonsID { get; set; }

        /// <summary>
        /// Gets or sets the reason text
        /// </summary>
        public string ReasonText { get; set; }

        /// <summary>
        /// Gets or sets the title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the selected action type
        /// </summary>
        public ApprovalActionType SelectedActionType { get; set; }
    }
}
