/*
 * Holds what the sign-in call returns: identity keys, the auth token, language and time-zone
 * preferences, agreement flags, and role and permission mappings. Every list and nested object
 * stays null unless the payload supplies it, while int and bool members fall back to 0 and false.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The signed-in user's profile, permissions and first-run flags; kept for the session as
    /// CurrentUserInfo.
    /// </summary>
    public class LoginResponse : ResponseBase
    {
        /// <summary>
        /// The user key is a Guid, while the other IDs are ints. An absent int ID reads as 0.
        /// </summary>
        public Guid UserID { get; set; }
        public int UserTypeID { get; set; }
        public string UserType { get; set; }
        public int ResourceID { get; set; }
        public int ContactID { get; set; }
        public int ClientID { get; set; }
        public int VendorID { get; set; }
        public int EnrollmentID { get; set; }
        public int EnrollmentClientID { get; set; }
        public int EnrollStatusID { get; set; }
        public int SupplierTypeID { get; set; }
        public int GlobalSupplierID { get; set; }
        public int MasterSupplierId { get; set; }
        public string EmailAddress { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// The token returned by sign-in, kept as plain text in this object.
        /// </summary>
        public string AuthToken { get; set; }
        public string UserCulture { get; set; }
        /// <summary>
        /// Sent as text; the login code converts it to a number for UserInfo.
        /// </summary>
        public string ZCWUserID { get; set; }
        public string MELBETOUserID { get; set; }
        /// <summary>
        /// Two language IDs and a language name are sent separately; nothing here keeps them
        /// consistent.
        /// </summary>
        public int PreferredLanguageID { get; set; }
        public int UserPreferredCNLanguageID { get; set; }
        public string UserPreferredLanguageName { get; set; }
        /// <summary>
        /// Sent as text; the login code converts it to a number for UserInfo.
        /// </summary>
        public string UserPreferredTimeZone { get; set; }
        public string UserPreferredTimeZoneName { get; set; }
        public string LoggedInUserProfileImageName { get; set; }
        public string ServiceCenterEmail { get; set; }
        public string EmpClassID { get; set; }
        public string MemSOWTSAddNew { get; set; }
        /// <summary>
        /// Null when the user was never asked about push notifications.
        /// </summary>
        public bool? IsSubscribed { get; set; }
        /// <summary>
        /// First-run and agreement flags. A false value also results when the payload omits them.
        /// </summary>
        public bool FirstTime { get; set; }
        public bool GDPREULAAccepted { get; set; }
        public string GDPREulaHeaderText { get; set; }
        public string GDPREulaText { get; set; }
        public int EndUserLicenseAgreementTypeID { get; set; }
        public bool IsEnrollmentCompleted { get; set; }
        public bool IsResourceAcknowledgementPending { get; set; }
        public bool IsConsolidated { get; set; }
        public bool IsSupplierProspect { get; set; }
        public bool ShowSAPreference { get; set; }
        public bool ShowSOWPreference { get; set; }
        public bool SupplierAllowSOWTimesheet { get; set; }
        public List<EulaPreferredLanguage> PrefferedLanguageList { get; set; }
        public List<DropDownItem> DivisionDropDownItems { get; set; }
        /// <summary>
        /// A separate count sent with the list, not derived from DivisionDropDownItems here.
        /// </summary>
        public int DivisionDropDownItemCount { get; set; }
        /// <summary>
        /// Two mapping lists of the same type: the full set and the limited-view set.
        /// </summary>
        public List<RolesPermissionMapping> RolesPermissionMappingLst { get; set; }
        public List<RolesPermissionMapping> LimitedViewRolesPermissionMappingLst { get; set; }
        public List<UserDataMappingHistory> UserDataMappingHistoryLst { get; set; }
        public CustomPermissionMatrix CustomPermissionMatrix { get; set; }
        public UserPermissions UserPermissions { get; set; }
        public MFADetails MFADetails { get; set; }
        /// <summary>
        /// Nested message-center settings; null when absent.
        /// </summary>
        public InAppMessageDetails InAppMessage { get; set; }
    }
}
