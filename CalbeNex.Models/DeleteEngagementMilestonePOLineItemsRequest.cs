/*
 * Asks to delete several line items, given by ID, from one purchase order.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class DeleteEngagementMilestonePOLineItemsRequest:RequestBase
    {
       public int PurchaseOrderID { get; set; }
       public List<int> PurchaseOrderLineItemIDs { get; set; }
    }
}
