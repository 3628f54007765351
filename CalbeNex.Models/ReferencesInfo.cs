/*
 * Holds the references section: the reference being edited, the saved references, option lists for
 * states, countries, time known and reference types, and the page's messages and flags.
 * ResourceContactReference is one reference, with most editable values wrapped in CustomizedField.
 * Both constructors create their nested objects, so on a new instance only
 * BGValidationMessagesList and the plain strings start null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ReferencesInfo
    {
        #region Properties
        public int EnrollmentStatusID { get; set; }
        public ResourceContactReference ResourceContactReference { get; set; }
        public string ValidationMessages { get; set; }
        public string InfoMessages { get; set; }
        public string ErrorMessages { get; set; }
        public string WarningMessages { get; set; }
        public int ClientID { get; set; }
        public List<ResourceContactReference> ResourceContactReferenceList { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        /// <summary>
        /// StateRecID and CountryCode are plain values beside the option lists, and nothing here
        /// ties them to an entry in StatesList or CountryList.
        /// </summary>
        public int StateRecID { get; set; }
        public string CountryCode { get; set; }
        public bool VisibleReferences { get; set; }
        public BGValidationMessages BGValidationMessagesList { get; set; }
        public List<SelectListItem> ReferenceTypeList { get; set; }
       
        #endregion Properties

        #region Constructor
        public ReferencesInfo()
        {
            ResourceContactReference = new ResourceContactReference();
            ResourceContactReferenceList = new List<ResourceContactReference>();
            // These three are created as List instances but stored in IEnumerable fields, so code
            // that needs Add or indexing must cast or copy them.
            StatesList = new List<SelectListItem>();
            CountryList = new List<SelectListItem>();
            TimeKnownList = new List<SelectListItem>();
            ReferenceTypeList = new List<SelectListItem>();
        }
        /// <summary>
        /// These are public fields, not properties, so binders or serializers that handle only
        /// properties will skip them.
        /// </summary>
        public IEnumerable<SelectListItem> StatesList;
        public IEnumerable<SelectListItem> CountryList;
        public IEnumerable<SelectListItem> TimeKnownList;
        #endregion Constructor
    }
    public class ResourceContactReference
    {
        public int ResourceContactReferenceID { get; set; }
        public int ResourceID { get; set; }
        public CustomizedField CompanyName { get; set; }
        public CustomizedField ReferenceName { get; set; }
        public CustomizedField PhoneNumber { get; set; }
        /// <summary>
        /// FaxNumber and Address are plain strings, not CustomizedField, so they carry no per-field
        /// wrapper and start null.
        /// </summary>
        public string FaxNumber { get; set; }
        public CustomizedField EmailAddress { get; set; }
        public string Address { get; set; }
        public CustomizedField City { get; set; }
        public CustomizedField State { get; set; }
        public CustomizedField Country { get; set; }
        public CustomizedField ZipCode { get; set; }
        public CustomizedField TimeKnown { get; set; }
        public CustomizedField Relationship { get; set; }
        public CustomizedField Comments { get; set; }
        /// <summary>
        /// CreatedDate and ModifiedDate are non-nullable and read as DateTime.MinValue until set.
        /// </summary>
        public System.DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public int ModifiedBy { get; set; }     
        /// <summary>
        /// ReferenceTypeName is stored beside ReferenceTypeID and is not looked up from it here.
        /// </summary>
        public int ReferenceTypeID { get; set; }
        public string ReferenceTypeName { get; set; }
        public ResourceContactReference()
        {
            CompanyName = new CustomizedField();
            ReferenceName = new CustomizedField();
            PhoneNumber = new CustomizedField();
            EmailAddress = new CustomizedField();
            City = new CustomizedField();
            State = new CustomizedField();
            Country = new CustomizedField();
            ZipCode = new CustomizedField();
            TimeKnown = new CustomizedField();
            Relationship = new CustomizedField();
            Comments = new CustomizedField();
        }
    }
}
