/*
 * Carries a batch of service invoices to approve, decline or otherwise act on, and the outcome of
 * that batch. The request holds a batch-level ActionTypeID plus a list of per-invoice entries,
 * each with its own SelectedActionType, approval step and updated date. The response sorts invoice
 * outcomes into separate success and failure lists, plus one message for the whole batch. All
 * request and response lists start as empty instances rather than null, but their setters accept
 * any value, including null.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common;
using CalbeNex.Utilities;
using ApprovalActionType = CalbeNex.Common.Enums.ApprovalActionType;

namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the ApproveOrDeclineOrNMIServiceInvoiceRequest
    /// </summary>
    public class ApproveOrDeclineOrNMIServiceInvoiceRequest : RequestBase
    {
        /// <summary>
        /// Created at declaration so a new request exposes an empty list; the setter below replaces
        /// this instance outright instead of copying into it.
        /// </summary>
        private List<ApproveOrDeclineOrNMIServiceInvoice> serviceInvoices = new List<ApproveOrDeclineOrNMIServiceInvoice>();

        /// <summary>
        /// A plain int, while each entry's SelectedActionType uses the ApprovalActionType enum;
        /// nothing in these classes keeps the two consistent.
        /// </summary>
        public int ActionTypeID { get; set; }

        public List<ApproveOrDeclineOrNMIServiceInvoice> ServiceInvoices
        {
            get
            {
                return this.serviceInvoices;
            }

            set { this.serviceInvoices = value; }
        }

        public bool IsFromDetailPage { get; set; }
    }

    /// <summary>
    /// Defines ApproveOrDeclineOrNMIServiceInvoice
    /// </summary>
    public class ApproveOrDeclineOrNMIServiceInvoice
    {
        public ApprovalActionType SelectedActionType { get; set; }
        public int ServiceInvoiceID { get; set; }
        /// <summary>
        /// Nullable DateTime here, whereas SuccessFailServiceInvoice.UpdatedDate carries the same
        /// idea as a string.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }
        public string EngagementName { get; set; }
        public int ApprovalStepID { get; set; }
        public string Note { get; set; }
        public string ServiceProviderInvoiceID { get; set; }
        public int EngagementID { get; set; }
        public string InvoiceAmount { get; set; }
        public string ServiceProvider { get; set; }
        public string Division { get; set; }
        public int DivisionID { get; set; }
        public string DefaultApprover { get; set; }
        public string PrimaryManager { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// Held as a string rather than a bool; ServiceInvoice documents 'NO' as the value for no.
        /// </summary>
        public string IsFinalInvoice { get; set; }
        public int ServiceInvoiceStatusID { get; set; }
    }

    /// <summary>
    /// Defines the ApproveOrDeclineOrNMIServiceInvoiceResponse
    /// </summary>
    public class ApproveOrDeclineOrNMIServiceInvoiceResponse : ResponseBase
    {
        private List<SuccessFailServiceInvoice> successInvoices;
        private List<SuccessFailServiceInvoice> failedInvoices;

        /// <summary>
        /// Defines ApproveOrDeclineOrNMIServiceInvoiceResponse
        /// </summary>
        public ApproveOrDeclineOrNMIServiceInvoiceResponse()
        {
            // Both lists are built in the constructor, so a response with no results still exposes
            // two empty lists.
            failedInvoices = new List<SuccessFailServiceInvoice>();
            successInvoices = new List<SuccessFailServiceInvoice>();
        }

        /// <summary>
        /// Gets/Sets SuccessInvoices
        /// </summary>
        public List<SuccessFailServiceInvoice> SuccessInvoices
        {
            get
            {
                return successInvoices;
            }

            set
            {
                successInvoices = value;
            }
        }

        /// <summary>
        /// Gets/Sets FailedInvoices
        /// </summary>
        public List<SuccessFailServiceInvoice> FailedInvoices
        {
            get
            {
                return failedInvoices;
            }

            set
            {
                failedInvoices = value;
            }
        }

        public string SuccessFailureMessage { get; set; }
    }

    public class SuccessFailServiceInvoice
    {
        public int ServiceInvoiceID { get; set; }
        public string EngagementName { get; set; }
        public string UpdatedDate { get; set; }
        /// <summary>
        /// Per-invoice text kept apart from the response-wide SuccessFailureMessage.
        /// </summary>
        public string FailedReason { get; set; }
        public string ResponseMessage { get; set; }
    }
}
