namespace CalbeNex.Models
{
    /// <summary>
    /// One object row with a transaction right and an approval right; the state behind each check
    /// box can be bound.
    /// </summary>
    public class ProxyManagerRightsMatrix : ModelBase
    {
        private double _approvalOpacity;
        private double _transactionOpacity;
        private bool _isTranCheckedVisible;
        private bool _isTranUncheckedVisible;
        private bool _isApprovalCheckedVisible;
        private bool _isApprovalUncheckedVisible;

        public int ProxyObjectsID { get; set; }

        public string ProxyObjectsName { get; set; }

        /// <summary>
        /// The plain flags below do not raise change notices; only the properties with backing
        /// fields do.
        /// </summary>
        public bool TransactionVisible { get; set; }

        public bool TransactionEnable { get; set; }

        public bool TransactionChecked { get; set; }

        public bool ApprovalVisible { get; set; }

        public bool ApprovalEnable { get; set; }

        public bool ApprovalChecked { get; set; }

        /// <summary>
        /// Each right keeps its own object-rights ID and manager-rights ID.
        /// </summary>
        public int TransactionProxyObjectRightsID { get; set; }

        public int ApprovalProxyObjectRightsID { get; set; }

        public int TransactionProxyManagerRightsID { get; set; }

        public int ApprovalProxyManagerRightsID { get; set; }

        public string DisplayRightValue { get; set; }

        /// <summary>
        /// Gets or sets the approval opacity for Transaction Control Matrix.
        /// </summary>
        public double ApprovalOpacity
        {
            // Notifies bound views through SetProperty from ModelBase.
            get => _approvalOpacity;
            set => SetProperty(ref _approvalOpacity, value);
        }

        /// <summary>
        /// Gets or sets the Transaction opacity for Transaction Control Matrix.
        /// </summary>
        public double TransactionOpacity
        {
            get => _transactionOpacity;
            set => SetProperty(ref _transactionOpacity, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether Is Tran Checked Visible.
        /// </summary>
        public bool IsTranCheckedVisible
        {
            // Separate checked and unchecked visibility flags let a view show one icon for each
            // state.
            get => _isTranCheckedVisible;
            set => SetProperty(ref _isTranCheckedVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether Is Tran Unchecked Visible.
        /// </summary>
        public bool IsTranUncheckedVisible
        {
            get => _isTranUncheckedVisible;
            set => SetProperty(ref _isTranUncheckedVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether Is Approval Checked Visible.
        /// </summary>
        public bool IsApprovalCheckedVisible
        {
            get => _isApprovalCheckedVisible;
            set => SetProperty(ref _isApprovalCheckedVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether Is Approval Unchecked Visible.
        /// </summary>
        public bool IsApprovalUncheckedVisible
        {
            get => _isApprovalUncheckedVisible;
            set => SetProperty(ref _isApprovalUncheckedVisible, value);
        }
    }
}
