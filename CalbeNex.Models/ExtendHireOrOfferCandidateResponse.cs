/*
 * Result of a hire or offer action: a success flag, a display message and settings for what the
 * caller shows next.
 */
namespace CalbeNex.Models
{
    public class ExtendHireOrOfferCandidateResponse : ResponseBase
    {
        public bool Succeeded { get; set; }
        public string DisplayMessage { get; set; }
        public bool ShowConfirmationMessage { get; set; }
        public string JavaScriptMethod { get; set; }
        public bool LoadPartialView { get; set; }      
    }
}
