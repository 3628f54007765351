/*
 * Holds license section state: the license being edited, the saved licenses, state options and the
 * page's messages; ResourceLicense is one license record. Both constructors create every nested
 * object and list, so on a new instance only the strings and DeletedDate start null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ResourceLicenseInfo
    {
        #region Properties
        public int EnrollmentStatusID { get; set; }
        public ResourceLicense ResourceLicense { get; set; }
        public string ValidationMessages { get; set; }
        public string InfoMessages { get; set; }
        public string ErrorMessages { get; set; }
        public string WarningMessages { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
        /// <summary>
        /// StatesList holds State objects, unlike the SelectListItem lists that the motor vehicle
        /// and references sections use.
        /// </summary>
        public List<State> StatesList { get; set; }
        public List<ResourceLicense> ResourceLicenseList { get; set; }
        public int ClientID { get; set; }
        public bool VisibleResourceLicense { get; set; }
        #endregion Properties

        #region Constructor
        public ResourceLicenseInfo()
        {
            ResourceLicense = new ResourceLicense();
            ResourceLicenseList = new List<ResourceLicense>();
            StatesList = new List<State>();
        }
        #endregion Constructor
    }
    public class ResourceLicense
    {
        public int ResourceLicenseID { get; set; }
        public int ResourceID { get; set; }
        public CustomizedField LicenseTitle { get; set; }
        public CustomizedField LicenseNumber { get; set; }
        public CustomizedField State { get; set; }
        public int RecID { get; set; }
        public int CheckID { get; set; }
        /// <summary>
        /// IsDeleted and DeletedDate are separate: setting the flag does not stamp the date here,
        /// and DeletedDate stays null until assigned.
        /// </summary>
        public bool IsDeleted { get; set; }
        public System.DateTime? DeletedDate { get; set; }
        public int CreatedByID { get; set; }
        public int ModifiedByID { get; set; }
        public string UpdatedByLogin { get; set; }
        /// <summary>
        /// IssuedDate and ExpirationDate are CustomizedField wrappers, not DateTime values, and
        /// nothing here checks their order.
        /// </summary>
        public CustomizedField IssuedDate { get; set; }
        public CustomizedField ExpirationDate { get; set; }
        /// <summary>
        /// Index is a plain int, and this class keeps no link between it and a position in
        /// ResourceLicenseList.
        /// </summary>
        public int Index { get; set; }
        public ResourceLicense()
        {
            LicenseTitle = new CustomizedField();
            LicenseNumber = new CustomizedField();
            State = new CustomizedField();
            IssuedDate = new CustomizedField();
            ExpirationDate = new CustomizedField();
        }
    }

}
