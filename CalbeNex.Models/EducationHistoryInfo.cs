/*
 * Carries the education entry being edited, the list of saved entries, strings for four kinds of
 * messages and the choice lists for the education form. The constructor creates the current entry,
 * the country, state, history and customized-field lists and the validation-message holder, so
 * those start empty rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class EducationHistoryInfo
    {
        public int EnrollmentStatusID { get; set; }
        public MemberEducation MemberEducation { get; set; }

        public string ValidationMessages { get; set; }
        public string InfoMessages { get; set; }
        public string ErrorMessages { get; set; }
        public string WarningMessages { get; set; }

        public int ClientID { get; set; }

        public bool DisplayConfirmationPopUp { get; set; }

        public List<SelectListItem> CountriesList { get; set; }

        public List<SelectListItem> StatesList { get; set; }

        public List<MemberEducation> EducationHistoryList { get; set; }

        public List<CustomizedField> CustomizedFieldsCollection { get; set; }

        /// <summary>
        /// Not created in the constructor, so it stays null until a caller assigns it, unlike the
        /// other lists here.
        /// </summary>
        public List<SelectListItem> EducationNameList { get; set; }

        public BGValidationMessages BGValidationMessagesList { get; set; }

        public bool VisibleEducationHistory { get; set; }

        public EducationHistoryInfo()
        {
            MemberEducation = new MemberEducation();
            CountriesList = new List<SelectListItem>();
            StatesList = new List<SelectListItem>();
            EducationHistoryList = new List<MemberEducation>();
            CustomizedFieldsCollection = new List<CustomizedField>();
            BGValidationMessagesList = new BGValidationMessages();    
        }
    }
}
