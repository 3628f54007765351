/*
 * Sends a full PaymentInfo to save for one enrollment and its client.
 */
namespace CalbeNex.Models
{
   public class SavePaymentInfoRequest :RequestBase
    {
        public int EnrollmentID { get; set; }
        public int EnrollmentClientID { get; set; }
        public PaymentInfo PaymentInfo { get; set; }

        public SavePaymentInfoRequest()
        {
            // Creates an empty PaymentInfo, whose own constructor fills its lists.
            PaymentInfo = new Models.PaymentInfo();
        }


    }
}
