/*
 * Groups three message strings, for education, required employment years and references; each is
 * null until set.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class BGValidationMessages
    {
        public string EducationName { get; set; }
        public string RequiredYearsOfEmployment { get; set; }
        public string References { get; set; }
    }
}
