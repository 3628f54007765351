namespace CalbeNex.Models
{
    /// <summary>
    /// One invoice of a batch approve or decline answer.
    /// </summary>
    public class SuccessFailInvoice
    {
        public string InvoiceNumber { get; set; }
    }
}
