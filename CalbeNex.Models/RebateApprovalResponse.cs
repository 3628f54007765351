using System;
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of rebates; the list is created so an empty page is not null.
    /// </summary>
    public class RebateApprovalResponse : ResponseBase
    {
        public RebateApprovalResponse()
        {
            Rebates = new List<Rebate>();
        }

        public List<Rebate> Rebates { get; set; }

        /// <summary>
        /// Total matches across all pages, used for paging.
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// One rebate row in the approval list, with the approval step it is waiting on.
    /// </summary>
    public class Rebate : ModelBase
    {
        public int RebateID { get; set; }

        public int RebatePlanMasterID { get; set; }

        public string PeriodName { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int TotalAgreements { get; set; }

        /// <summary>
        /// Sent as preformatted text; the filter bounds on amount are decimals.
        /// </summary>
        public string TotalAmount { get; set; }

        public int ClientID { get; set; }

        public int RebateStatusID { get; set; }

        public string DeclineReason { get; set; }

        /// <summary>
        /// Null when no decline reason was given.
        /// </summary>
        public int? StatusReasonID { get; set; }

        public string CurrencyCode { get; set; }

        public string ClientName { get; set; }

        public string RebateStatusName { get; set; }

        public string RebatePlanMasterName { get; set; }

        /// <summary>
        /// Gets or sets the security user ID
        /// </summary>
        public int SecurityUserID { get; set; }

        private ApprovalActionType _selectedImageSource;

        /// <summary>
        /// Gets or sets the selected image source
        /// </summary>
        public ApprovalActionType SelectedImageSource
        {
            get
            {
                return _selectedImageSource;
            }
            set
            {
                SetProperty(ref _selectedImageSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the approval step ID
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Gets or sets the default approver
        /// </summary>
        public string DefaultApprover { get; set; }

        /// <summary>
        /// Gets or sets the approval step name
        /// </summary>
        public string ApprovalStepName { get; set; }

        /// <summary>
        /// Gets or sets total record count
        /// </summary>
        public int TotalRecordCount { get; set; }
    }
}
