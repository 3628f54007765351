/*
 * Identifies, by its ID, the single rebate to download.
 */
namespace CalbeNex.Models
{
    public class DownloadRebateRequest : RequestBase
    {
        public int RebateId { get; set; }
    }
}
