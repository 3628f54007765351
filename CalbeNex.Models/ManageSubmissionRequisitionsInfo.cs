/*
 * Row model for one requisition in a submission list. Most display columns are CustomizedField
 * values, while IDs, dates and counts use plain types. Only IsCompareButtonVisible and
 * SelectedActionType write through ModelBase.SetProperty. The other properties are auto-properties
 * that just store the value.
 */
using System;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class ManageSubmissionRequisitionsInfo : ModelBase
    {
        /// <summary>
        /// Backing field for IsCompareButtonVisible, updated only through SetProperty in that
        /// property's setter.
        /// </summary>
        private bool _isCompareButtonVisible;

        /// <summary>
        /// Gets or sets the summary.
        /// </summary>
        /// <value>The summary.</value>
        public CustomizedField Summary { get; set; }

        public CustomizedField ReqName { get; set; }

        public CustomizedField StartDate { get; set; }

        public CustomizedField EndDate { get; set; }

        public CustomizedField MaxBillRate { get; set; }

        public CustomizedField EstimatedSpend { get; set; }

        public CustomizedField BusinessUnit { get; set; }


        public string HiringManager{ get; set; }

        public int ReqID { get; set; }
    
        public int RequisitionTypeID { get; set; }

        /// <summary>
        /// SubmitDate is a non-nullable DateTime, so a row that never receives one holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime SubmitDate { get; set; }

        public int DivisionID { get; set; }

        public string Division { get; set; }
        public int Requested { get; set; }

        public int Submits { get; set; }

        public int OfferAccepted { get; set; }
        public string EmptyMessage { get; set; }

        public bool IsCompareButtonVisible { get => _isCompareButtonVisible; set => SetProperty(ref _isCompareButtonVisible, value); }
        /// <summary>
        /// Starts at the enum's default value, the one numerically equal to zero, until SetProperty
        /// assigns another.
        /// </summary>
        private ApprovalActionType _selectedActionType;
        public ApprovalActionType SelectedActionType { get => _selectedActionType; set => SetProperty(ref _selectedActionType, value); }
    }
}
