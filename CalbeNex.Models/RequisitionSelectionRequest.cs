/*
 * Request carrying a ClientID, a ReqTypeId held as a string, and an IsForAll flag.
 */
namespace CalbeNex.Models
{
    public class RequisitionSelectionRequest : RequestBase
    {
        public int ClientID { get; set; }
        public string ReqTypeId { get; set; }
        public bool IsForAll { get; set; }
      


    }
}
