/*
 * Response to rescinding an offer; it adds no members beyond ResponseBase.
 */
namespace CalbeNex.Models
{
    public class RescindOfferToCandidateResponse : ResponseBase
    {
    }
}
