/*
 * Returns the direct deposit records after a payment info save, and whether to show a confirmation
 * pop-up.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
   public class SavePaymentInfoResponse : ResponseBase
    {
        public SavePaymentInfoResponse()
        {
            // Starts empty rather than null.
            DirectDepositRecords = new List<DirectDeposit>();
        }
        public List<DirectDeposit> DirectDepositRecords { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }
    }
}
