/*
 * Returns whether the background info section passed validation.
 */
namespace CalbeNex.Models
{
    public class ValidateBackgroundInfoSectionResponse : ResponseBase
    {
        public bool IsValid { get; set; }
    }
}
