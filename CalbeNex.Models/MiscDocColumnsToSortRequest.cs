namespace CalbeNex.Models
{
    /// <summary>
    /// Request class for Misc doc columns to sort controller
    /// </summary>
    public class MiscDocColumnsToSortRequest : RequestBase
    {
    }
}
