/*
 * User types in which most names alias four base codes (1 member, 2 client, 4 admin, 10 vendor),
 * beside standalone codes 3, 5 to 7 and 11 to 14; UserRole repeats the base codes, so casting
 * between the two enums keeps the meaning.
 */
namespace CalbeNex.Common.Enums
{
    public enum UserType
    {
        MemberUserType = 1,
        ClientUserType = 2,
        ManagerUserType=ClientUserType,
        VendorUserType = 10,
        AdminUserType = 4,
        Admin_UserType = 4,
        Resource = MemberUserType,
        Client = ClientUserType,
        ClientManager = ClientUserType,
        Manager = ManagerUserType,
        Vendor = VendorUserType,
        ServiceProvider = VendorUserType,
        Supplier = VendorUserType,
        Admin = AdminUserType,
        AdminUser = AdminUserType,
        Contact = ClientUserType,
        PartnerContact = VendorUserType,
        InternalUser_ReadOnly = ClientUserType,
        /// <summary>
        /// SOW, BPHQ, BPInvoice and V3Project have their own codes, unlike the aliases around them.
        /// </summary>
        SOW = 3,
        MOSAICUser = MemberUserType,
        BPHQ = 5,
        BPInvoice = 6,
        V3Project = 7,
        VendorContact = VendorUserType,
        // Roles on an equipment provisioning acknowledgment (ProvisionAcknowledgment.SelectedUserType).
        Field = 11,
        Secondary_Authorization = 12,
        Custodian = 13,
        Issuer = 14
    }

    /// <summary>
    /// Client and ServiceProvider alias Manager and Supplier, matching the UserType codes 2 and 10.
    /// </summary>
    public enum UserRole
    {
        Resource = 1,
        Manager = 2,
        Supplier = 10,
        Admin = 4,
        Client = Manager,
        ServiceProvider = Supplier
    }
}
