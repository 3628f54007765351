/*
 * Covers service-provider contact details for an engagement. The request names the engagement and
 * client manager. ContactDetailResponse returns a contact's address, phone, email and currency,
 * flags for the contact link and the update control, and a list of contacts. ContactLightResponse
 * is the compact contact row used in that list and in EngagementVendorContactsResponse.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ServiceProviderContactDetailsRequest : RequestBase
    {
        public int EngagementID { get; set; }
        public int ClientManagerID { get; set; }
    }

    public class ContactDetailResponse : ResponseBase
    {
        public int ContactID { get; set; }
        public string ContactName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string CountryCode { get; set; }
        public string PhoneNum { get; set; }
        public string EmailAddress { get; set; }
        public string AssistanceEmail { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public int VendorID { get; set; }
        public int VendorContactID { get; set; }
        public string CurName { get; set; }
        public string PaymentLocation { get; set; }
        public string CurrencyCode { get; set; }
        public bool IsContactIDLinkVisible { get; set; }
        public bool IsUpdateContactVisible { get; set; }
        public bool IsUpdateContactDisable { get; set; }
        public List<ContactLightResponse> contactsList { get; set; }
        public CustomizedField EngagementContactsHeader { get; set; }
        public CustomizedField ServiceProviderContact { get; set; }
    }
    public class ContactLightResponse : ModelBase
    {
        /// <summary>
        /// ContactID and ContactName assign through SetProperty from ModelBase, passing the backing
        /// field by ref. The other properties are plain auto-properties and do not go through it.
        /// </summary>
        private int _contactID;
        public int ContactID
        {
            get => _contactID;
            set => SetProperty(ref _contactID, value);
        }
        private string _contactName;
        public string ContactName
        {
            get => _contactName;
            set => SetProperty(ref _contactName, value);
        }
        public string ContactNameWithClient { get; set; }
        public string ContactNameWithClientEmail { get; set; }
        public string ContactNameWithEmail { get; set; }
        /// <summary>
        /// Nullable, so a contact with no client reads null instead of 0.
        /// </summary>
        public int? ClientID { get; set; }
        public string EmailAddress { get; set; }
    }
}
