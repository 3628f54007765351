using System;
using System.Collections.Generic;


namespace CalbeNex.Models
{
    /// <summary>
    /// Holds the full profile shown on a user dossier screen: identity, address, phones,
    /// preferences, sick-time balances with their field settings, profile image data, and birth
    /// month and day with their picker lists. It derives from ModelBase, but every property here is
    /// a plain auto-property, and unlike ProxyManagerRightsMatrix none of them goes through
    /// SetProperty. The editable subset is sent back through UpdateUserDossierDetailsRequest.
    /// </summary>
    public class UserDossierDetails : ModelBase
    {
        public int UserTypeID { get; set; }

        public int ContactID { get; set; }

        public int ResourceID { get; set; }

        public string Name { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string PostalCode { get; set; }

        public string PhoneNumber { get; set; }

        /// <summary>
        /// Phone type, as an ID that should match an entry in the PhoneTypeDropDown list.
        /// </summary>
        public int PhoneNumberTypeID { get; set; }


        /// <summary>
        /// Kept beside the bare PhoneNumber and ContactNumberCallingCountryCode; the update request
        /// sends only the bare number and the code.
        /// </summary>
        public string PhoneNumberWithCountryCallingCode { get; set; }

        public string AltPhoneNumber { get; set; }

        public int AltPhoneNumberTypeID { get; set; }

        public string AltPhoneNumberWithCountryCallingCode { get; set; }

        public int PreferredTimeZoneID { get; set; }

        public int PreferredLanguageID { get; set; }

        public int ClientID { get; set; }

        /// <summary>
        /// Unlike the int IDs used elsewhere in these models, this user ID is a Guid.
        /// </summary>
        public Guid UserID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Ssn { get; set; }

        public string Dob { get; set; }

        public string EmailAddress { get; set; }

        public string VendorStatus { get; set; }

        public bool OptOutEmailNotification { get; set; }

        public int? EmployClassID { get; set; }

        public string County { get; set; }

        public string LoggedInUserProfileImageName { get; set; }

        /// <summary>
        /// Sick-time data comes in two parallel sets, each with a balance string, a display flag
        /// and a list of field settings.
        /// </summary>
        public List<FieldsManagement> SickTimeCustomizedFieldsCollection { get; set; }

        public bool SickTimeAccrualTracking { get; set; }

        public string SickTimeAccrualBalance { get; set; }

        public string SNPSickTimeBalance { get; set; }

        public bool DisplayEORSickBalance { get; set; }

        public bool DisplaySNPSickBalance { get; set; }

        public List<FieldsManagement> SNPSickTimeCustomizedFieldsCollection { get; set; }

        public string CompletePath { get; set; }

        /// <summary>
        /// Image content as raw bytes, kept next to the image name and the complete path.
        /// </summary>
        public byte[] ImagefileData { get; set; }

        public bool IsMobileCloudStorageServiceEnabled { get; set; }

        public string PreferredName { get; set; }

        public string CitizenCountry { get; set; }

        public string NationalID { get; set; }

        public string BirthOfMonth { get; set; }

        public string DayOfMonth { get; set; }

        /// <summary>
        /// Picker items for the birth month and day. The chosen values go in BirthOfMonth and
        /// DayOfMonth as strings.
        /// </summary>
        public List<SelectListItem> Months { get; set; }

        public List<SelectListItem> Days { get; set; }

        /// <summary>
        /// Calling country codes for the two phones, kept apart from the numbers themselves.
        /// </summary>
        public string ContactNumberCallingCountryCode { get; set; }
        public string AltPhoneCallingCountryCode { get; set; }

    }


}
