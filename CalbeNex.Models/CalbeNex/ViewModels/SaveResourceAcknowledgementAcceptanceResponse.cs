/*
 * Reports a saved acknowledgement acceptance and carries the next message, with a flag for whether
 * one is still pending.
 */
using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    public class SaveResourceAcknowledgementAcceptanceResponse : ResponseBase
    {
        public ResourceAcknowledgementMessage NextResourceAcknowledgementMessage { get; set; }
        public bool IsResourceAcknowledgementPending { get; set; }
    }
}
