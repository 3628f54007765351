namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the invoice statuses the list can be filtered by.
    /// </summary>
    public class VendorInvoiceStatusesToFilterRequest : RequestBase
    {
    }
}
