/*
 * Response to dismissing an in-app message, carrying one MessageInfo.
 */
namespace CalbeNex.Models
{
    public class DismissInAppMessageResponse : ResponseBase
    {
        public MessageInfo MessageInfo { get; set; }
    }
}
