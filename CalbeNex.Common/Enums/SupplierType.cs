/*
 * Supplier kinds coded 1 to 6.
 */
namespace CalbeNex.Common.Enums
{
    public enum SupplierType
    {
        StaffingSupplier = 1,
        ServiceProvider = 2,
        PayAgentStaffingSupplier=3,
        PayAgentServiceProvider=4,
        /// <summary>
        /// LABOR and SOW reuse codes 1 and 2, so they compare equal to StaffingSupplier and
        /// ServiceProvider.
        /// </summary>
        LABOR = StaffingSupplier,
        SOW = ServiceProvider,
        MSP = 5,
        Recruitment = 6
    }
}
