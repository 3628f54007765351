/*
 * Mirrors the education holder for jobs: the job being edited, the saved job list, four message
 * strings and the validation messages. The constructor creates the current job, both lists and the
 * message holder, so they start empty.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class EmploymentHistoryInfo
    {
        public int EnrollmentStatusID { get; set; }
        public MemberJob MemberJob { get; set; }

        public string ValidationMessages { get; set; }
        public string InfoMessages { get; set; }
        public string ErrorMessages { get; set; }
        public string WarningMessages { get; set; }

        public int ClientID { get; set; }

        public List<MemberJob> EmploymentHistoryList { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }

        public List<CustomizedField> CustomizedFieldsCollection { get; set; }

        public bool VisibleEmploymentHistory { get; set; }

        public BGValidationMessages BGValidationMessagesList { get; set; }

        /// <summary>
        /// Not created in the constructor, so it is null until a caller assigns it.
        /// </summary>
        public MemberEmploymentExplanationProperties MemberEmploymentExplanation { get; set; }
        public EmploymentHistoryInfo()
        {
            MemberJob = new MemberJob();
            EmploymentHistoryList = new List<MemberJob>();
            CustomizedFieldsCollection = new List<CustomizedField>();
            BGValidationMessagesList = new BGValidationMessages(); 
        }
    }
}
