namespace CalbeNex.Models
{
    /// <summary>
    /// ProjectStatusesToFilterRequest
    /// </summary>
    public class ProjectStatusesToFilterRequest : RequestBase
    {
    }
}
