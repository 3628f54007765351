/*
 * Response for a payment step that bundles payment data, template info, previous/next navigation
 * and proceed-button info.
 */
namespace CalbeNex.Models
{
	public class PaymentInfoResponse : ResponseBase
	{
		public PaymentInfo PaymentInfo { get; set; }
		public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
		public PreviousNextInfo PreviousNextInfo { get; set; }
		public ProceedButtonInfo ProceedButtonInfo { get; set; }

		/// <summary>
		/// Each part starts as an empty object, so a fresh response has no null sections.
		/// </summary>
		public PaymentInfoResponse()
		{
			this.PaymentInfo = new PaymentInfo();
			this.EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
			this.PreviousNextInfo = new PreviousNextInfo();
			this.ProceedButtonInfo = new ProceedButtonInfo();
		}
	}
}
