/*
 * Adds no members; it carries only the enrollment and request fields it inherits.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class ContactInfoRequest : EnrollmentBase
    {  
    }
}
