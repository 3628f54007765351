namespace CalbeNex.Models
{
    /// <summary>
    /// Request class for misc docs decline re3asons controller
    /// </summary>
    public class MiscDocsDeclineReasonsRequest : RequestBase
    {
        /// <summary>
        /// Decline reasons are set per client.
        /// </summary>
        public int ClientID { get; set; }
    }
}
