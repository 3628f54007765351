/*
 * Carries the editable profile fields of a user dossier: address, phones and their types, time
 * zone, language, email opt-out, citizenship, national ID and birth month and day. It mirrors the
 * matching members of UserDossierDetails.
 */
namespace CalbeNex.Models
{
    public class UpdateUserDossierDetailsRequest : RequestBase
    {
        public int ClientID { get; set; }

        public int ContactID { get; set; }

        /// <summary>
        /// ContactID and ResourceID are both sent, so the request can address either kind of user
        /// record.
        /// </summary>
        public int ResourceID { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string PostalCode { get; set; }

        public string PhoneNumber { get; set; }

        /// <summary>
        /// Each phone number travels with its own type ID and calling country code, and the
        /// alternate phone keeps its own separate set.
        /// </summary>
        public int PhoneNumberTypeID { get; set; }

        public string AltPhoneNumber { get; set; }

        public int AltPhoneNumberTypeID { get; set; }

        public int PreferredTimeZoneID { get; set; }

        public int PreferredLanguageID { get; set; }

        public bool OptOutEmailNotification { get; set; }

        public string County { get; set; }

        public string CitizenCountry { get; set; }

        public string NationalID { get; set; }

        /// <summary>
        /// Birth month and day are sent as two strings, with no year, matching the Months and Days
        /// pickers in UserDossierDetails.
        /// </summary>
        public string BirthOfMonth { get; set; }

        public string DayOfMonth { get; set; }

        public string ContactNumberCallingCountryCode { get; set; }
        public string AltPhoneCallingCountryCode { get; set; }
    }
}
