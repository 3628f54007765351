/*
 * Wraps one purchase-order line item for a create or edit call.
 */
namespace CalbeNex.Models
{
    public class CreateEditLineItemRequest:RequestBase
    {
        public POLineItem POLineItem { get; set; }
    }
}
