/*
 * Codes eight audiences a note can be shared with, 1 to 8; 0 names none.
 */
namespace CalbeNex.Common.Enums
{

    public enum NoteShareWith
    {
        Resource = 1,
        PrimaryAndApprovalManagers = 2,
        Supplier = 3,
        Managers = 4,
        ServiceProviders = 5,
        ALLDistributedSuppliers = 6,
        CandidateSubmittedSuppliers = 7,
        VelvaNixContact = 8,
    }
}
