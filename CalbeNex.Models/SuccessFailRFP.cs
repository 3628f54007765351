namespace CalbeNex.Models
{
    /// <summary>
    /// One proposal request of a batch approve or decline answer; the server sends the ID as text.
    /// </summary>
    public class SuccessFailRFP
    {
        public string ProposalRequestID { get; set; }
        public string ErrorMessage { get; set; }
    }
}
