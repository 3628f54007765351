/*
 * Outcome of an operation: a success flag, a message, alert and confirmation flags, and the name
 * of a confirmation method.
 */
namespace CalbeNex.Models
{
    public class OperationResponse : ResponseBase
    {
        public bool Succeed { get; set; }
        public bool IsAlertType { get; set; }
        public bool IsConfirmationType { get; set; }
        public string ConfirmationMethodName { get; set; }
        public string Message { get; set; }
    }
}
