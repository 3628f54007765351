/*
 * Requests the candidate statuses available for one client's filters.
 */
namespace CalbeNex.Models
{
    public class GetCandidateStatusesToFilterRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
