/*
 * An approver entry made of an ID and a display name.
 */
namespace CalbeNex.Models
{
    public class ProxyApprover
    {
        public int ApproveId { get; set; }

        public string Name { get; set; }
    }
}
