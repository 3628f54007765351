namespace CalbeNex.Models
{
    /// <summary>
    /// MFA Reset Tab Visibility Request from Login page
    /// </summary>
    public class MFAResetTabVisibilityRequest : RequestBase
    {        
        /// <summary>
        /// Identifies the user mapping whose reset tab visibility is asked.
        /// </summary>
        public int UniqueIdentityMappingID { get; set; }
    }    
}
