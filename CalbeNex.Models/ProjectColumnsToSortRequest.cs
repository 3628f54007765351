namespace CalbeNex.Models
{
    /// <summary>
    /// ProjectColumnsToSortRequest
    /// </summary>    
    public class ProjectColumnsToSortRequest : RequestBase
    {
    }
}
