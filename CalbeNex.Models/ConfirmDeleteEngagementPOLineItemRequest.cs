/*
 * Names a purchase-order line item to check before deleting it.
 */
namespace CalbeNex.Models
{
    public class ConfirmDeleteEngagementPOLineItemRequest:RequestBase
    {
        public int PurchaseOrderLineItemID { get; set; }

        public bool IsServiceInvoiceExist { get; set; }
    }
}
