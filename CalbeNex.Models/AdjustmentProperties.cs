/*
 * Groups the seven Hide flags that FilterAdjustmentsForApprovalResponse also carries, each naming
 * an item such as resource, project or supplier to hide.
 */
namespace CalbeNex.Models
{
	public class AdjustmentProperties
    {
        public bool HideResource { get; set; }
        public bool HideProject { get; set; }
        public bool HideEngagement { get; set; }
        public bool HideProjectEngagement { get; set; }
        public bool HideSupplier { get; set; }
        public bool HideServiceProvider { get; set; }
        public bool HideSupplierServiceProvider { get; set; }
    }
}
