/*
 * A request naming one invoice line item by its detail ID, invoice ID, client ID and invoice type
 * ID.
 */
namespace CalbeNex.Models
{
    public class ServiceInvoiceLineItemDetailsRequest : RequestBase
    {
        public int ServiceInvoiceDetailID { set; get; }
        public int ServiceInvoiceID { set; get; }
        public int ClientID { set; get; }
        public int ServiceInvoiceTypeID { set; get; }
    }
}
