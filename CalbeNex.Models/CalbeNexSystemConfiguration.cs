/*
 * Holds app-wide settings and session state in one mutable object: the selected data center and
 * service URLs, the signed-in user's login response and user info, remembered sign-in choices,
 * agreement state, stored credentials and device details. The constructor creates the two user
 * objects; every other reference member starts null. Several members named like flags, such as
 * IsEnabledTouchId, IsSubscribed and the LoginBySSO members, are strings rather than bools.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class CalbeNexSystemConfiguration
    {
        /// <summary>
        /// Creates empty user objects, so CurrentUserInfo and LoggedonUser are non-null on a new
        /// instance; the setters can still replace them with null.
        /// </summary>
        public CalbeNexSystemConfiguration()
        {
            CurrentUserInfo = new LoginResponse();
            LoggedonUser = new UserInfo();
        }
        public string SelectedDataCenter { get; set; }
        public string DataCenterUrl { get; set; }
        public string BaseServiceUrl { get; set; }
        public LoginResponse CurrentUserInfo { get; set; }
        /// <summary>
        /// Null until assigned: the constructor does not create it, unlike the two user objects.
        /// </summary>
        public List<DropDownItem> RequisitionTypes { get; set; }
        public DropDownItem SelectedRequisionType { get; set; }
        public UserInfo LoggedonUser { get; set; }
        public bool RememberUser { get; set; }
        public string RememberedUser { get; set; }
        public string SSODeviceFootprint { get; set; }
        public string DeviceType { get; set; }
        public string AppVersion { get; set; }
        public string SelectLoginType { get; set; }
        public string IsEnabledTouchId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Kept as text rather than DateTime.
        /// </summary>
        public string DateRemind { get; set; }
        public string NeverRemind { get; set; }
        public VendorDetails VendorContatcs { get; set; }
        public string LoginBySSOUS { get; set; }
        public string LoginBySSOEU { get; set; }
        public string LoginBySSOAuthType { get; set; }
        public string IsSubscribed { get; set; }
        /// <summary>
        /// Defaults to false, so a new configuration counts the agreement as not accepted.
        /// </summary>
        public bool GDPREULAAccepted { get; set; }
        public string GDPREulaText { get; set; }
        public string GDPREulaHeaderText { get; set; }
        public int EndUserLicenseAgreementTypeID { get; set; }
        public int NumberOfPendingEngagementsReview { get; set; }
        public DropDownItem SelectedDivision { get; set; }
        public bool IsNewAppVersionChecked { get; set; }
        public bool IsNewAppVersionVisible { get; set; }
        /// <summary>
        /// Backed by a field that starts true, so this reads true on a new configuration until it
        /// is set false.
        /// </summary>
        public bool IsBackgroundInAppServices { get { return _isBackgroundInAppServices; } set { _isBackgroundInAppServices = value; } }
        public int ReivewRatingLoginCount { get; set; }
        public bool IsRememberSSO { get; set; }
        public string RememberedSSO { get; set; }
        public string UserType { get; set; }
        public string ServiceEmail { get; set; }
        public bool IsEmailSupressed { get; set; }
        public string DocusignUserName { get; set; }
        public string DocusignPassword { get; set; }
        public string DocusignIntegratorKey { get; set; }
        public List<ContactLightResponse> AdditionalApprovers { get; set; }
        /// <summary>
        /// The PIN sign-in flags are kept as the text "true" so they can be stored in the
        /// application properties; the US and EU pairs are kept apart per data centre.
        /// </summary>
        public string LoginByPin { get; set; }
        public string LoginByPinUS { get; set; }
        public string LoginByPinEU { get; set; }
        public string DossierLoginByPinUS { get; set; }
        public string DossierLoginByPinEU { get; set; }
        /// <summary>
        /// A plain bool, unlike the string PIN flags above.
        /// </summary>
        public bool PinFromEmailPasswordScreen { get; set; }
        public string MacAddress { get; set; }
        /// <summary>
        /// Starts true; the property above reads and writes it directly, with no change
        /// notification.
        /// </summary>
        private bool _isBackgroundInAppServices = true;
    }
}
