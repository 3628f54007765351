namespace CalbeNex.Models
{
    /// <summary>
    /// MFA Reset Tab Visibility Response from Login page
    /// </summary>
    public class MFAResetTabVisibilityResponse : ResponseBase
    {       
        public bool IsMFAResetVisible { get; set; }        
    }
}
