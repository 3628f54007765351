/*
 * Holds the employment-verification form: residency and visa fields, SSN with its confirmation,
 * visibility flags and captions for residency fields, dropdown option lists, and three document
 * groups. Each group has a list of selectable titles (ListADocumentTitleList and its siblings) and
 * a tracking record (ListA, ListB, ListC). The constructor creates the residency list, the three
 * title lists and the three tracking records, so those are never null on a new instance. The
 * CustomizedField members and VisaTypeList, CountryList and StateCodeList start null and must be
 * assigned before use.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class EmployeeVerificationInfoRequest
    {
        public int EnrollmentStatusID { get; set; }
        public int BenefitClassID { get; set; }
        public CustomizedField ResidencyID { get; set; }
        public CustomizedField VisaAlienNumber { get; set; }
        public CustomizedField VisaExpirationDate { get; set; }
        public CustomizedField VisaTypeID { get; set; }
        public CustomizedField VisaType { get; set; }
        public CustomizedField SSN { get; set; }
        /// <summary>
        /// SSN and ConfirmSSN are separate fields, and nothing in this class checks that they
        /// match.
        /// </summary>
        public CustomizedField ConfirmSSN { get; set; }
        public List<ResidencyType> ResidencyTypeList { get; set; }
        /// <summary>
        /// Each visibility flag and its caption string are independent values, so setting one
        /// leaves its partner unchanged.
        /// </summary>
        public bool IsResidencyAlienNumberVisible { get; set; }
        public bool IsResidencyVisaStartDateVisible { get; set; }
        public string AlienNumberCaptionFromResidencyFieldsDatabase { get; set; }
        public bool IsResidencyExpirationDateVisible { get; set; }
        public string AlienNumberExpDateCaptionFromResidencyFieldsDatabase { get; set; }
        public List<ResourceClass> VisaTypeList { get; set; }
        public List<SelectListItem> CountryList { get; set; }
        public List<SelectListItem> StateCodeList { get; set; }
        public List<EnrollVerificationDoc> ListADocumentTitleList { get; set; }
        public List<EnrollVerificationDoc> ListBDocumentTitleList { get; set; }
        public List<EnrollVerificationDoc> ListCDocumentTitleList { get; set; }
        public EnrollVerificationDocTrackInfo ListA { get; set; }
        public EnrollVerificationDocTrackInfo ListB { get; set; }
        public EnrollVerificationDocTrackInfo ListC { get; set; }
        public string ErrorMessages { get; set; }
        public bool IsEditMode { get; set; }
        public CustomizedField VisaStartDate { get; set; }
        public string AlienNumberVisaStartDateCaptionFromResidencyFieldsDatabase { get; set; }
        public EmployeeVerificationInfoRequest()
        {
            ResidencyTypeList = new List<ResidencyType>();
            ListADocumentTitleList = new List<EnrollVerificationDoc>();
            ListBDocumentTitleList = new List<EnrollVerificationDoc>();
            ListCDocumentTitleList = new List<EnrollVerificationDoc>();
            ListA = new EnrollVerificationDocTrackInfo();
            ListB = new EnrollVerificationDocTrackInfo();
            ListC = new EnrollVerificationDocTrackInfo();
        }

    }

}
