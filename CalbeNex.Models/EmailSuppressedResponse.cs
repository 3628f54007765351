namespace CalbeNex.Models
{
    /// <summary>
    ///  EmailSuppressedRequest
    /// </summary>
    public class EmailSuppressedRequest : RequestBase
    {
    }

    /// <summary>
    ///  EmailSuppressedResponse
    /// </summary>
    public class EmailSuppressedResponse : ResponseBase
    {
        /// <summary>        
        /// Gets/sets IsEmailSuppressed 
        /// </summary>   
        public bool IsEmailSuppressed { get; set; }

        /// <summary>        
        /// Gets/sets SuppressedEmailInfoText 
        /// </summary>  
        public string SuppressedEmailInfoText { get; set; }
    }

    /// <summary>
    /// EmailSuppresionDetailsRequest
    /// </summary>
    public class EmailSuppresionDetailsRequest : RequestBase
    {
    }

    /// <summary>
    /// EmailSuppresionDetailsResponse
    /// </summary>
    public class EmailSuppresionDetailsResponse : ResponseBase
    {
        /// <summary>        
        /// Gets/sets Status 
        /// </summary>
        public string Status { get; set; }

        /// <summary>        
        /// Gets/sets Reason 
        /// </summary>
        public string Reason { get; set; }

        /// <summary>        
        /// Gets/sets IsSuppressionBtnVisible 
        /// </summary>
        public bool IsSuppressionBtnVisible { get; set; }

        /// <summary>        
        /// Gets/sets IsEmailSuppressed 
        /// </summary>
        public bool IsEmailSuppressed { get; set; }

        /// <summary>        
        /// Gets/sets InfoMessage 
        /// </summary>        
        public string InfoMessage { get; set; }
    }

    /// <summary>
    /// RemoveEmailSuppressionModel
    /// </summary>
    public class RemoveEmailSuppressionMobileRequest : RequestBase
    {
    }

    /// <summary>
    /// RemoveEmailSuppressionMobileModel
    /// </summary>
    public class RemoveEmailSuppressionMobileResponse : ResponseBase
    {
        /// <summary>        
        /// Gets/sets SentStatus 
        /// </summary>
        public bool SentStatus { get; set; }

        /// <summary>        
        /// Gets/sets ResponseStatus 
        /// </summary>
        public CalbeNex.Common.EmailResponseStatus ResponseStatus { get; set; }
       
        /// <summary>        
        /// Gets/sets message 
        /// </summary>
        public string message { get; set; }
       
    }
}
