/*
 * Asks to rescind the offer on one submission, with a reason ID and comments.
 */
namespace CalbeNex.Models
{
    public class RescindOfferToCandidateRequest : RequestBase
    {
        public int DivisionID { get; set; }
        public string OfferRescindComments { get; set; }
        public int OfferRescindReasonID { get; set; }
        public int ReqSubID { get; set; }
    }
}
