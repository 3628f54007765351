namespace CalbeNex.Models
{
    /// <summary>
    /// Request class for Rebate columns to sort controller
    /// </summary>
    public class RebateColumnsToSortRequest : RequestBase
    {
    }
}
