namespace CalbeNex.Models
{
    /// <summary>
    /// Gets requisition statuses for SOW requisition type
    /// </summary>
    public class SOWRequisitionStatusesRequest : RequestBase
    {        
    }
}
