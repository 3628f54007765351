namespace CalbeNex.Models
{    
    /// <summary>
    /// Get the SOW columns to Sort 
    /// </summary> 
    public class SOWRequisitionColumnsToSortRequest : RequestBase
    {       
    }
}
