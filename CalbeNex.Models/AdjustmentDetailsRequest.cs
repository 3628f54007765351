/*
 * Asks for the detail lines of one adjustment, named by AdjustmentID and DocType.
 */
namespace CalbeNex.Models
{
	public class AdjustmentDetailsRequest : RequestBase
    {
        public int AdjustmentID { get; set; }
        public string DocType { get; set; }
    }
}
