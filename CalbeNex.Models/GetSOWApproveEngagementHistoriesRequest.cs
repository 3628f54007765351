namespace CalbeNex.Models
{
    /// <summary>
    /// Unlike GetSOWEngagementHistoriesRequest, this request sends ClientID alongside the paging
    /// fields.
    /// </summary>
    public class GetSOWApproveEngagementHistoriesRequest : RequestBase
    {
        /// <summary>
        /// EngagementID
        /// </summary>
        public int EngagementID { get; set; }

        /// <summary>
        /// ClientId
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// PageSize
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Offset
        /// </summary>
        public int Offset { get; set; }


    }
}
