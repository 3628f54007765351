namespace CalbeNex.Models
{
    using CalbeNex.Common.Enums;

    /// <summary>
    /// ProvisionAcknowledgment request
    /// </summary>
    public class ProvisionAcknowledgment : ModelBase
    {
        /// <summary>
        /// Selected Action Type
        /// </summary>
        private ApprovalActionType _selectedActionType;
        /// <summary>
        /// Selected User Type
        /// </summary>
        private UserType _selectedUserType;

        /// <summary>
        /// Gets/set provision id
        /// </summary>
        public int ProvisioningID { get; set; }
        /// <summary>
        /// Gets/set provision name
        /// </summary>
        public string ProvisioningName { get; set; }
        /// <summary>
        /// Gets/set model number
        /// </summary>
        public string ModelNumber { get; set; }
        /// <summary>
        /// Gets/set replacement cost
        /// </summary>
        public decimal? ReplacemenCost { get; set; }
        /// <summary>
        /// Gets/set replacemen tcost in usd
        /// </summary>
        public string ReplacemenCostUSD { get; set; }
        /// <summary>
        /// Gets/set symbol
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Gets/set effect startdate
        /// </summary>
        public string EffectStartDate { get; set; }
        /// <summary>
        /// Gets/set is root project
        /// </summary>
        public bool IsRootProject { get; set; }
        
        /// <summary>
        /// Gets/set  ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets/set Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/set StartDate
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Gets/set EndDate
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Gets/set IsProject
        /// </summary>
        public bool IsProject { get; set; }

        /// <summary>
        /// Gets/set IdCaption
        /// </summary>
        public string IdCaption { get; set; }

        /// <summary>
        /// Gets/set NameCaption
        /// </summary>
        public string NameCaption { get; set; }
        /// <summary>
        /// Gets/set IsNotRootProject
        /// </summary>
        public bool IsNotRootProject { get; set; }

        /// <summary>
        /// Gets/sets SelectedActionType
        /// </summary>
        public ApprovalActionType SelectedActionType
        {
            // Goes through SetProperty so bound controls update as the user chooses an action; an
            // unset value is the enum's zero member.
            get { return _selectedActionType; }
            set { SetProperty(ref _selectedActionType, value); }
        }
        /// <summary>
        /// Gets/sets SelectedUserType
        /// </summary>
        public UserType SelectedUserType
        {
            // Also change-notifying; its default is UserType's zero value until something is
            // chosen.
            get { return _selectedUserType; }
            set { SetProperty(ref _selectedUserType, value); }
        }
    }
}
