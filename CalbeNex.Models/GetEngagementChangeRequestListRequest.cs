/*
 * Names the engagement whose change requests are to be listed.
 */
namespace CalbeNex.Models
{
    public class GetEngagementChangeRequestListRequest : RequestBase
    {
        /// <summary>
        /// EngagementID
        /// </summary>
        public int EngagementID { get; set; }

    }
}
