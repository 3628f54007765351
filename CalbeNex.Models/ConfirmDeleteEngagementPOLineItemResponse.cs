/*
 * Answer to a delete check: alert or confirmation flags, plus a confirmation method name.
 */
namespace CalbeNex.Models
{
    public class ConfirmDeleteEngagementPOLineItemResponse : ResponseBase
    {
        public bool IsAlertType { get; set; }

        public bool IsConfirmationType { get; set; }

        public string ConfirmationMethodName { get; set; }

    }
}
