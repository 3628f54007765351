/*
 * Asks to validate an enrollment's background info section, with whether it was acknowledged.
 */
namespace CalbeNex.Models
{
    public class ValidateBackgroundInfoSectionRequest : EnrollmentBase
    {
        public bool IsBIAcknowledge { get; set; }

    }
}
