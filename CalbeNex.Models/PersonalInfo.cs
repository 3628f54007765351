/*
 * Groups the SSN, its confirmation and the birth date as CustomizedFields with IDs, citizenship
 * and national ID strings, separate month and day strings for the birthday, and choice lists for
 * months, days and citizenship countries. With no constructor, every list and CustomizedField is
 * null until a caller assigns it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    /// <summary>
    /// Wrapper class to hold all the Personal Information section field details.
    /// </summary>
    public class PersonalInfo
    {
        public CustomizedField SSN { get; set; }

        public CustomizedField ConfirmSSN { get; set; }

        public CustomizedField DateOfBirth { get; set; }

        public int EnrollmentStatusID { get; set; }

        public int ResourceID { get; set; }

        public int BenefitClassID { get; set; }

        public int ClientID { get; set; }

        public string CitizenCountry { get; set; }

        public string NationalID { get; set; }

        public string BirthOfMonth { get; set; }
        public string DayOfMonth { get; set; }
        public string MonthAndDayOfBirth { get; set; }
        public List<SelectListItem> Months { get; set; }
        public List<SelectListItem> Days { get; set; }
        public List<SelectListItem> CitizenshipCountries { get; set; }
    }
}
