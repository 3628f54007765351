/*
 * Asks for the payment info of one enrollment and the client it belongs to.
 */
namespace CalbeNex.Models
{
   public class PaymentInfoRequest : RequestBase
   {
    public int EnrollmentID { get; set; }
    public int EnrollmentClientID { get; set; }
   }
}
