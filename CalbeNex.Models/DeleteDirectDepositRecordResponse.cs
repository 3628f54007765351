/*
 * Returns the direct deposit records left after a delete, and whether to show a confirmation
 * pop-up.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class DeleteDirectDepositRecordResponse : ResponseBase
    {
        /// <summary>
        /// The list starts empty rather than null.
        /// </summary>
        public DeleteDirectDepositRecordResponse()
        {
            DirectDepositRecords = new List<DirectDeposit>();
        }
        public List<DirectDeposit> DirectDepositRecords { get; set; }
        public bool DisplayConfirmationPopUp { get; set; }

    }
}
