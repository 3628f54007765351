/*
 * Holds one adjustment row for the approval screens: every field of AdjustmentInfo plus display
 * flags, sick time balance text and the chosen approval action. It derives from ModelBase, yet
 * only SelectedImageSource goes through SetProperty, so it alone raises PropertyChanged; changing
 * any other property updates no bound view.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
	public class ApproveAdjustmentInfo : ModelBase
    {
        /// <summary>
        /// Backing field for SelectedImageSource; it is passed by ref to SetProperty so the
        /// comparison and the store both act on it.
        /// </summary>
        private ApprovalActionType _selectedImageSource;
        public int ApprovalStepID { get; set; }
        public int AdjustmentID { get; set; }
        public int DocumentID { get; set; }
        public string ResourceName { get; set; }
        public string AdjustmentType { get; set; }
        public string AdjustmentCustomerAmount { get; set; }
        public string AdjustmentAmount { get; set; }
        public string AdjustmentPayAmount { get; set; }
        public string TimeSheetEndingDate { get; set; }
        public string DocumentType { get; set; }
        public string CurrencyCode { get; set; }
        public int? ClientID { get; set; }
        public string ClientName { get; set; }
        public int ResourceID { get; set; }
        public System.Collections.Generic.List<FieldsManagement> SickTimeCustomizedFieldsCollection { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        public string SupplierName { get; set; }
        public string ProjectName { get; set; }
        public string ProjectEngagementName { get; set; }
        public string AdjustmentTitle { get; set; }
        public int EngagementID { get; set; }
        public string BusinessUnit { get; set; }
        public string OriginalDocumentText { get; set; }
        public bool IsSicktimebalanceVisible { get; set; }
        public bool IsTimesheetDateDisplay { get; set; }
        public string SicktimebalanceLabel { get; set; }
        public string SicktimebalanceValue { get; set; }
        public bool IsDisplayDetail { get; set; }
        public int RequisitionTypeID { get; set; }
        public ApprovalActionType SelectedImageSource
        {
            // Setting the value it already holds returns early in SetProperty and raises no event.
            get => _selectedImageSource; set => SetProperty(ref _selectedImageSource, value);
        }
        /// <summary>
        /// SelectedActionType has the same enum type but is a plain property, so changing it raises
        /// no event.
        /// </summary>
        public ApprovalActionType SelectedActionType { get; set; }
    }
}
