/*
 * Holds one engagement row in the approval list: its identifiers, display fields for dates,
 * budget, funds and people, and the approval action chosen for it.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class SOWEngagementInfo : ModelBase
    {
        /// <summary>
        /// Backing field for SelectedActionType, whose setter goes through ModelBase.SetProperty;
        /// every other property here is a plain auto-property.
        /// </summary>
        private ApprovalActionType _selectedActionType;

        public int ClientID { get; set; }

        public int EngagementID { get; set; }

        public CustomizedField EngagementName { get; set; }

        public string Division { get; set; }

        public string ServiceProviderName { get; set; }

        public string FundRequested { get; set; }

        public CustomizedField StartDate { get; set; }

        public CustomizedField EndDate { get; set; }


        public string ChangeRequestDate { get; set; }


        public int ApprovalStepID { get; set; }


        public string PrimaryManager { get; set; }


        public string Justification { get; set; }


        public int EngagementChangeRequestID { get; set; }

        public string EngagementDuration { get; set; }

        public CustomizedField ApprovedBudget { get; set; }

        public string Status { get; set; }

        public string BusinessUnit { get; set; }

        public int EngagementStatusID { get; set; }

        public string ImageSource { get; set; }

        /// <summary>
        /// Typed as ApprovalActionType despite its name, unlike the string ImageSource above, and
        /// nothing here sets one from the other.
        /// </summary>
        public ApprovalActionType SelectedImageSource { get; set; }

        /// <summary>
        /// Only this property notifies through SetProperty, so a view watching changes sees the
        /// chosen action but not edits to the other fields.
        /// </summary>
        public ApprovalActionType SelectedActionType
        {
            get { return _selectedActionType; }
            set
            {
                SetProperty(ref _selectedActionType, value);
            }
        }
    }
}
