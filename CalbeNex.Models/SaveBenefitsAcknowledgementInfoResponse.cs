/*
 * Tells whether to show a confirmation pop-up after the benefits acknowledgement is saved.
 */
namespace CalbeNex.Models
{
    public class SaveBenefitsAcknowledgementInfoResponse: ResponseBase
    {
        public bool DisplayConfirmationPopUp { get; set; }
    }
}
