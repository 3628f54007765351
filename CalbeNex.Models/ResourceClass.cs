/*
 * Flat record of one resource's profile: identity and name parts, contact and emergency-contact
 * data, residency and visa details, termination data, payroll and tax settings, project address,
 * status values, preferences and client data. It has no constructor or logic, so every string and
 * nullable member starts null, and every value-typed member starts at its default (0, false,
 * DateTime.MinValue or Guid.Empty). No member is derived from another here. FullName, ResourceName
 * and ResourceNameWithResourceCode must be set by whoever fills the object, and changing FirstName
 * or LastName does not update them.
 */
using System;

namespace CalbeNex.Models
{
    public class ResourceClass
    {
        public int ResourceID { get; set; }
        public string UserName { get; set; }
        public System.DateTime CreateDt { get; set; }
        public string ResourceCode { get; set; }
        public string FirstName { get; set; }
        public string Name { get; set; }
        public string MidName { get; set; }
        public string LastName { get; set; }
        public string PreviousName { get; set; }
        /// <summary>
        /// Gender is a plain int with no range check here.
        /// </summary>
        public int Gender { get; set; }
        /// <summary>
        /// Dob is nullable; MonthAndDayOfBirth further down is a separate string and is not derived
        /// from it.
        /// </summary>
        public Nullable<System.DateTime> Dob { get; set; }
        /// <summary>
        /// Ssn and ConfirmSsn are independent strings, and nothing in this class compares them.
        /// </summary>
        public string Ssn { get; set; }
        public Nullable<int> EthnicOriginID { get; set; }
        public Nullable<int> ResidencyID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string VisaAlienNumber { get; set; }
        public Nullable<System.DateTime> VisaExpirationDate { get; set; }
        public Nullable<int> FilingStatusID { get; set; }
        public string FilingStatusDesc { get; set; }
        /// <summary>
        /// NumOfFedExemp is a nullable byte, so it holds only 0 to 255; assigning an int needs an
        /// explicit cast, and in an unchecked context 300 wraps to 44.
        /// </summary>
        public Nullable<byte> NumOfFedExemp { get; set; }
        public int BenefitClassID { get; set; }
        /// <summary>
        /// The Emer members form the emergency contact and are independent of the main address
        /// fields.
        /// </summary>
        public string EmerAddress1 { get; set; }
        public string EmerAddress2 { get; set; }
        public string EmerCity { get; set; }
        public string EmerState { get; set; }
        public string EmerZip { get; set; }
        public string EmerPhone { get; set; }
        public string EmerRelation { get; set; }
        public string EthnicOther { get; set; }
        public string EmailAddress { get; set; }
        /// <summary>
        /// TerminationDate and TerminationEffectiveDate are nullable, so either can be left unset;
        /// IsTerminatedInLast90Days is a stored flag and is not computed from them here.
        /// </summary>
        public Nullable<System.DateTime> TerminationDate { get; set; }
        public Nullable<System.DateTime> TerminationEffectiveDate { get; set; }
        public string TerminationReason { get; set; }
        public string County { get; set; }
        public Nullable<int> TerminationTypeID { get; set; }
        public Nullable<int> BackGroundStatusID { get; set; }
        public string EmerFirstName { get; set; }
        public string EmerMidName { get; set; }
        public string EmerLastName { get; set; }
        public string ContactNumber { get; set; }
        public string CRMCase { get; set; }
        public string CountryCode { get; set; }
        public Nullable<int> StateRecID { get; set; }
        public string AltEmailAddress { get; set; }
        public string VendorBIProvider { get; set; }
        public Nullable<System.DateTime> VendorBIDateOrdered { get; set; }
        public string VendorBIResult { get; set; }
        /// <summary>
        /// UserID is a nullable Guid, while LoggedInUserID below is not nullable and defaults to
        /// Guid.Empty.
        /// </summary>
        public Nullable<System.Guid> UserID { get; set; }
        /// <summary>
        /// H1BPlacement is a nullable bool, giving three states: true, false and unset.
        /// </summary>
        public Nullable<bool> H1BPlacement { get; set; }
        public string EmerCountry { get; set; }
        public string VisaType { get; set; }
        public bool hasW2eVerifyCheck { get; set; }
        public Nullable<System.DateTime> W2eVerifyCheckDate { get; set; }
        public string AltPhone { get; set; }
        public bool MailMeCheck { get; set; }
        /// <summary>
        /// Each phone has its own nullable type ID, and a null ID leaves that phone's type unset
        /// even when the number is filled.
        /// </summary>
        public Nullable<int> ContactNumberPhoneTypeID { get; set; }
        public Nullable<int> AltPhoneTypeID { get; set; }
        public Nullable<int> EmergencyPhoneTypeID { get; set; }
        public string EmergencyAltPhone { get; set; }
        public Nullable<int> EmergencyAltPhoneTypeID { get; set; }
        public bool OptOutEmailNotification { get; set; }
        public Nullable<int> PaymentDistributionTypeID { get; set; }
        public Nullable<int> VisaTypeID { get; set; }
        public Nullable<int> PaymentTypeID { get; set; }
        public bool IsAlreadyExist { get; set; }
        public string ProfileImageName { get; set; }
        public Nullable<int> DisabilityID { get; set; }
        public Nullable<int> VeteranID { get; set; }
        public string client_logo { get; set; }
        public Nullable<int> ResourceClassStatusID { get; set; }
        /// <summary>
        /// OldBenefitClassID, OldResourceStatusID, EnrollmentStatusDb and EmailAddressDb sit beside
        /// their current counterparts; nothing here keeps each pair in step, so any comparison
        /// between them depends on both being filled.
        /// </summary>
        public Nullable<int> OldBenefitClassID { get; set; }
        public int ZCWUserID { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// ProjID and ProjectId are two separate ints, and the Proj address fields are separate
        /// from the resource's own address.
        /// </summary>
        public int ProjID { get; set; }
        public string ProjAddress1 { get; set; }
        public string ProjAddress2 { get; set; }
        public string ProjCity { get; set; }
        public string ProjState { get; set; }
        public string ProjZip { get; set; }
        public string ProjCounty { get; set; }
        /// <summary>
        /// These five are bools whose names match section models such as ResourceLicense; they hold
        /// only a flag, not that section's data.
        /// </summary>
        public bool MemEducation { get; set; }
        public bool MemEmployment { get; set; }
        public bool MemMotorVehicle { get; set; }
        public bool ResourceContactReference { get; set; }
        public bool ResourceLicense { get; set; }
        public string EmergencyEmailaddress { get; set; }
        public string ConfirmSsn { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// The federal and province flags are separate bools, and the claim amounts are nullable,
        /// so an unset amount differs from 0.
        /// </summary>
        public bool FederalTaxExempt { get; set; }
        public bool FederalPensionPlanExempt { get; set; }
        public bool FederalEmpInsuranceExempt { get; set; }
        public bool FederalPensionPlanWithhold { get; set; }
        public bool FederalProrateContributionWithhold { get; set; }
        public bool ProvinceTaxExempt { get; set; }
        public bool UseFederalBasicPersonalAmount { get; set; }
        public bool UseProvinceBasicPersonalAmount { get; set; }
        public Nullable<decimal> FederalClaimAmount { get; set; }
        public Nullable<decimal> ProvinceClaimAmount { get; set; }
        /// <summary>
        /// StartDate, EndDate and UpdatedDateTime are non-nullable and read as DateTime.MinValue
        /// until set.
        /// </summary>
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public System.DateTime UpdatedDateTime { get; set; }
        public System.Guid LoggedInUserID { get; set; }
        public string FullName { get; set; }
        public string ClassName { get; set; }
        public string PaymentDistributionTypeName { get; set; }
        public string PaymentDistributionTypeDescription { get; set; }
        public string PaymentTypeName { get; set; }
        public string PaymentTypeDescription { get; set; }
        public int DepositTypeID { get; set; }
        public bool RemainderToAcct { get; set; }
        /// <summary>
        /// DepositAmt is a non-nullable decimal, so an unset amount reads as 0; RemainderToAcct is
        /// a separate flag.
        /// </summary>
        public decimal DepositAmt { get; set; }
        public string VisaTypeName { get; set; }
        public string SupplierEnrollmentStatusDescription { get; set; }
        public int SupplierEnrollmentStatusID { get; set; }
        public int ResourceStatusID { get; set; }
        public int OldResourceStatusID { get; set; }
        public Nullable<int> ClientID { get; set; }
        public string ClientName { get; set; }
        public string AdditionalIdentifier { get; set; }
        public string ResourceStatusDescription { get; set; }
        public string ResourceName { get; set; }
        public bool IsTerminatedInLast90Days { get; set; }
        /// <summary>
        /// ResourceIDFull is a string stored apart from the int ResourceID and is not built from it
        /// here.
        /// </summary>
        public string ResourceIDFull { get; set; }
        public int EnrollmentID { get; set; }
        public string Location { get; set; }
        public Nullable<bool> NonCompliance { get; set; }
        public Nullable<bool> NonCompliantDocCert { get; set; }
        public int ProjectId { get; set; }
        public int VendorID { get; set; }
        public int CandidateID { get; set; }
        public string CareerGoal { get; set; }
        public string AspiringQuote { get; set; }
        public string Website { get; set; }
        public string CitizenCountry { get; set; }
        public string NationalID { get; set; }
        public string MonthAndDayOfBirth { get; set; }
        public string UniqueResourceID { get; set; }
        public bool AllowProfileSearch { get; set; }
        public string PostalCode { get; set; }
        public string AvatarUrl { get; set; }
        public string PreferredEmail { get; set; }
        public int PreferredTimeZoneId { get; set; }
        public string PreferredTimeZoneName { get; set; }
        public Nullable<int> TimePickerFormat { get; set; }
        public string PreferredLanguageId { get; set; }
        public string PreferredLanguageName { get; set; }
        public string StateName { get; set; }
        public string CountryName { get; set; }
        public int EmpClassID { get; set; }
        public Nullable<bool> isFromCreate_UpdateMember { get; set; }
        /// <summary>
        /// EnrollmentStatus and EnrollmentStatusDb are nullable shorts, so their values must fit in
        /// -32768 to 32767.
        /// </summary>
        public Nullable<short> EnrollmentStatus { get; set; }
        public Nullable<short> EnrollmentStatusDb { get; set; }
        public string EmailAddressDb { get; set; }
        /// <summary>
        /// HCSO and HolidayAccrual are nullable decimals; HCSOCurrencyCode is a separate string
        /// that is not checked against CurrencyCode.
        /// </summary>
        public Nullable<decimal> HCSO { get; set; }
        public Nullable<decimal> HolidayAccrual { get; set; }
        public string HCSOCurrencyCode { get; set; }
        public bool IsGDPRRemoved { get; set; }
        public string Note { get; set; }
        public bool EnableHealthCity { get; set; }
        public string ResourceNameWithResourceCode { get; set; }
    }
}
