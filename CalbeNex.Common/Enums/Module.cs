/*
 * Numbers ten modules 1 to 10 in declaration order; the default, 0, matches no module.
 */
namespace CalbeNex.Common.Enums
{
    public enum Module
    {
        Engagements = 1,
        Expenses = 2,
        Invoices = 3,
        ManagedProjects = 4,
        Projects = 5,
        ServiceInvoices = 6,
        SOWRequisitions = 7,
        StaffAugRequisitions = 8,
        Timesheets = 9,
        RFP = 10
    }
}
