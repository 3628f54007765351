/*
 * Carries one consolidated invoice's approve-or-decline choice: its IDs and number, the date both
 * as a DateTime and as display text, the reason text, and two separate ApprovalActionType values.
 */
using System;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class ApproveOrDeclineInvoice : ModelBase
    {
        public int ConsolidatedInvoiceID { get; set; }
        public int ApprovalStepID { get; set; }
        public string InvoiceNum { get; set; }
        public DateTime ConsolidatedInvoiceDate { get; set; }
        public string ConsolidatedInvoiceDateDispl { get; set; }
        public string ReasonText { get; set; }
        public ApprovalActionType SelectedImageSource { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }

    }
}
