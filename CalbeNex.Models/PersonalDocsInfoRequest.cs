/*
 * Adds no members to EnrollmentBase; its empty constructor sets nothing.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class PersonalDocsInfoRequest : EnrollmentBase
    {
        public PersonalDocsInfoRequest()
        {
        }
    }
}
