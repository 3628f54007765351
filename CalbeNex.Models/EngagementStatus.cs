/*
 * Pairs a status ID with its display name.
 */
namespace CalbeNex.Models
{
    public class EngagementStatus
    {
        public int StatusID { get; set; }

        public string StatusName { get; set; }
    }
}
