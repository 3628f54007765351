/*
 * Request that identifies one requisition and its client by integer IDs.
 */
namespace CalbeNex.Models
{
    public class GetSOWWorkLocationRequest : RequestBase
    {
        public int RequisitionID { get; set; }
        public int ClientID { get; set; }
    }
}
