/*
 * Adds no members; only the inherited enrollment and request fields are sent.
 */
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class WelcomeRequest: EnrollmentBase
    {

    }
}
