/*
 * Models the tax step of enrollment. TaxInfoResponse's constructor builds TaxInfo,
 * WorkLocationVerificationInfo and the navigation objects, but leaves
 * TaxInformationForNonCandianEORResource and LegalEntityPayrollTypeDetail null. TaxInfo holds an
 * address, a filing status, and federal and province exemption, withholding and claim fields.
 * WorkLocationVerificationInfo holds a separate address with select lists for filing status,
 * country and state. TaxInformationForNonCandianEORResource wraps a ResourceTaxInfo with its own
 * select lists and visibility flags.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class TaxInfoRequest : EnrollmentBase
    {
    }
    public class TaxInfoResponse : ResponseBase
    {
        public TaxInfoResponse()
        {
            TaxInfo = new TaxInfo();
            WorkLocationVerificationInfo = new WorkLocationVerificationInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
        public TaxInfo TaxInfo { get; set; }
        public WorkLocationVerificationInfo WorkLocationVerificationInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
        public bool IsTaxInfoEditable { get; set; }

        public TaxInformationForNonCandianEORResource TaxInformationForNonCandianEORResource { get; set; }

        public LegalEntityPayrollType LegalEntityPayrollTypeDetail { get; set; }

    }

    public class WorkLocationVerificationInfo
    {
        public WorkLocationVerificationInfo()
        {
            // The three select lists start empty so they can be enumerated before they are filled.
            // They are public fields, not properties, so a serializer or binder that reads only
            // properties may skip them.
            FilingStatustypes = new List<SelectListItem>();
            CountriesList = new List<SelectListItem>();
            StatesList = new List<SelectListItem>();
        }
        public IEnumerable<SelectListItem> FilingStatustypes;
        public IEnumerable<SelectListItem> CountriesList;
        public IEnumerable<SelectListItem> StatesList;
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }

        public string CountryCode { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Nullable, so a missing state record reads null instead of 0, while State keeps its text
        /// value.
        /// </summary>
        public int? StateRecID { get; set; }
        public string County { get; set; }
        public int ProjID { get; set; }

      
    }
    public class TaxInfo
    {
        public int EnrollmentStatusID { get; set; }
        public int ResourceID { get; set; }
        public CustomizedField FilingStatusID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }

        public string CountryCode { get; set; }
        public string State { get; set; }
        public int? StateRecID { get; set; }
        public string County { get; set; }
        public int ProjID { get; set; }

        public int BenefitClassID { get; set; }

        /// <summary>
        /// Each exemption, withholding and claim option is a CustomizedField, not a bool or
        /// decimal. None is created here, so all start null.
        /// </summary>
        public CustomizedField FederalTaxExempt { get; set; }

        public CustomizedField FederalPensionPlanExempt { get; set; }

        public CustomizedField FederalEmpInsuranceExempt { get; set; }

        public CustomizedField FederalPensionPlanWithhold { get; set; }

        public CustomizedField FederalProrateContributionWithhold { get; set; }

        public CustomizedField ProvinceTaxExempt { get; set; }

        public CustomizedField UseFederalBasicPersonalAmount { get; set; }

        public CustomizedField UseProvinceBasicPersonalAmount { get; set; }

        public CustomizedField FederalClaimAmount { get; set; }

        public CustomizedField ProvinceClaimAmount { get; set; }

        /// <summary>
        /// Nullable decimals, so an absent basic personal amount stays distinct from an amount of
        /// zero.
        /// </summary>
        public decimal? FederalBasicPersonalAmount { get; set; }

        public decimal? ProvinceBasicPersonalAmount { get; set; }
        public string CurrencyCode { get; set; }
        public int ClientID { get; set; }

        /// <summary>
        /// A list of extra CustomizedField entries. It is not created here, so it is null until
        /// assigned.
        /// </summary>
        public List<CustomizedField> CustomizedField { get; set; }

        public String FilingStatusDesc { get; set; }
        public bool IsEditMode { get; set; }
        public int EmpClassID { get; set; }
        public bool IsRehire { get; set; }

        /// <summary>
        /// TaxInfoResponse has a property of this same type. The two are set separately, and
        /// nothing here makes them refer to one object.
        /// </summary>
        public TaxInformationForNonCandianEORResource TaxInformationForNonCandianEORResource { get; set; }
        public string CeridianDayforceUrl { get; set; }
    }

    public class TaxInformationForNonCandianEORResource
    {
        public ResourceTaxInfo ResourceTaxInfoDetail { get; set; }
        /// <summary>
        /// Select lists for the tax dropdowns. StateOfResidenceList is a List and the rest are
        /// IEnumerable. None is created here.
        /// </summary>
        public IEnumerable<SelectListItem> MaritalStatusList { get; set; }

        public IEnumerable<SelectListItem> FederalFilingStatusList { get; set; }

        public IEnumerable<SelectListItem> SpecialWithholdingsTaxStatusFederal { get; set; }

        public List<SelectListItem> StateOfResidenceList { get; set; }
        public IEnumerable<SelectListItem> StateFilingStatus { get; set; }
        public IEnumerable<SelectListItem> SpecialWithholdingTaxStatusState { get; set; }

        public string EmployeeDocumentFilePath { get; set; }
        public bool IsTaxFieldsVisible { get; set; }
        public bool IsWorkLocationTaxFieldsVisible { get; set; }
    }
}
