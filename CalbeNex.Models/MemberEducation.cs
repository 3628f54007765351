/*
 * Holds one education record for a resource, mostly as CustomizedFields that stay null until
 * assigned. StartDate is a plain nullable date while GraduationDate is a CustomizedField, and the
 * country appears both as a field and as a CountryCode string.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class MemberEducation
    {
        public int MemEducationID { get; set; }


        public int ResourceID { get; set; }

        public string ResourceCode { get; set; }

        public CustomizedField SchoolName { get; set; }

        public CustomizedField Major { get; set; }

        public CustomizedField Degrees { get; set; }        

        public System.Nullable<System.DateTime> StartDate { get; set; }

        public CustomizedField GraduationDate { get; set; }

        public CustomizedField City { get; set; }

        public CustomizedField State { get; set; }

        public CustomizedField Country { get; set; }
        public string CountryCode { get; set; }

        public int EducationID { get; set; }

        public string EducationName { get; set; }

        public int Index { get; set; }
    }
}
