/*
 * Holds whether the proceed or complete button shows, its caption and a popup message; the strings
 * start null.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class ProceedButtonInfo
    {
        public bool DisplayProceedToOrCompleteButton { get; set; }
        public string ProceedToButtonCaption { get; set; }
        public string ProceedToPendingReviewPopupMessage { get; set; }
    }
}
