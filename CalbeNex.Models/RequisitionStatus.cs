/*
 * Pairs an integer StatusID with a StatusName string.
 */
namespace CalbeNex.Models
{
    public class RequisitionStatus
    {
        public int StatusID { get; set; }
        public string StatusName { get; set; }
    }
}
