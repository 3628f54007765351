namespace CalbeNex.Models
{
    /// <summary>
    /// NeedMoreInformationRequest
    /// </summary>
    public class NeedMoreInformationRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets NeedMoreInfoText
        /// </summary>
        public string NeedMoreInfoText { get; set; }

        /// <summary>
        /// Gets/sets ProjectID
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets ContactID
        /// </summary>
        public int ContactID { get; set; }

        /// <summary>
        /// Gets/sets ApprovalStepID
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Gets/sets RecipientNMIEmail
        /// </summary>
        public string RecipientNMIEmail { get; set; }
    }
    /// <summary>
    /// NeedMoreInformationResponse
    /// </summary>
    public class NeedMoreInformationResponse : ResponseBase
    {
    }
}
