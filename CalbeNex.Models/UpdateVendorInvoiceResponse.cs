namespace CalbeNex.Models
{
    /// <summary>
    /// Carries only the result of the update.
    /// </summary>
    public class UpdateVendorInvoiceResponse : ResponseBase
    {
    }
}
