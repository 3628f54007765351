/*
 * Names the engagement to modify and its requisition type.
 */
namespace CalbeNex.Models
{
    public class SOWEngagementModifyRequest:RequestBase
    {
        public int EngagementID { get; set; }

        public int RequisitionTypeID { get; set; }
    }
}
