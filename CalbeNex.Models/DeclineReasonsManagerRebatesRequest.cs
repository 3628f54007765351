namespace CalbeNex.Models
{
    /// <summary>
    /// Decline reasons for rebates are looked up per client.
    /// </summary>
    public class DeclineReasonsManagerRebatesRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the client ID
        /// </summary>
        public int ClientID { get; set; }
    }
}
