/*
 * A request identifying a service invoice and a client by integer IDs.
 */
namespace CalbeNex.Models
{
    public class ServiceInvoiceDetailsRequest : RequestBase
    {
        public int ServiceInvoiceID { set; get; }

        public int ClientID { set; get; }

    }
}
