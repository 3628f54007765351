/*
 * Carries a modify-engagement save: the change request data, a note, an optional attachment and
 * price list, the requested funds, and flags for whether the save follows a confirmation prompt or
 * an owner-removal alert.
 */
namespace CalbeNex.Models
{
    public class SaveModifyEngagementRequest:RequestBase
    {
        public EngagementChangeRequestData EngagementDetailRequest { get; set; }
        public SaveNotesDataRequest Note { get; set; }
        public bool IsFromConfirm { get; set; }
        public string ConfirmForMessage { get; set; }

        public string AdditionalFundRequested { get; set; }

        public AttachmentLite AttachmentData { get; set; }

        public int? PriceListID { get; set; }

        public bool FromOwnerRemovalAlert { get; set; }
    }
}
