namespace CalbeNex.Utilities
{
    /// <summary>
    /// Status and role IDs that the SOW requisition list sends as filters. The code holds only
    /// the names; the numbers follow their order.
    /// </summary>
    public static class StatusTypeEnums
    {
        /// <summary>The IDs of CalbeNex.Common.Enums.UserType: ServiceProvider is VendorUserType, ManagementStaff ClientUserType.</summary>
        public enum UserType
        {
            ManagementStaff = 2,
            ServiceProvider = 10
        }

        public enum ManagerType
        {
            HiringManager = 1,
            RegionalManager = 2,
            DepartmentManager = 3
        }

        public enum SowRequisitionStatus
        {
            SubmittedSoW = 1,
            SoWReApproveOrFinalApproveRegionalManager = 2,
            RevisedSoW = 3
        }
    }
}
