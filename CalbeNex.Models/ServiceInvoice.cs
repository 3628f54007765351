using System.Collections.Generic;

using CalbeNex.Common;
using CalbeNex.Utilities;
using ApprovalActionType = CalbeNex.Common.Enums.ApprovalActionType;

namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the Service invoice
    /// </summary>
    public class ServiceInvoice : ModelBase
    {
        /// <summary>
        /// These backing fields raise change notifications through SetProperty, because list cells
        /// bind to them and must redraw when an action is picked. The other properties of this
        /// class do not notify.
        /// </summary>
        private string _imageSource;
        private ApprovalActionType _selectedImageSource;
        private ApprovalActionType _selectedActionType;

        /// <summary>
        /// Gets and sets service invoice id
        /// </summary>
        public int ServiceInvoiceID { get; set; }

        /// <summary>
        /// Gets and sets service provider invoice id
        /// </summary>
        public string ServiceProviderInvoiceID { get; set; }

        /// <summary>
        /// Gets and sets Updated date
        /// </summary>
        public string UpdatedDate { get; set; }

        /// <summary>
        /// Gets and sets engagement name
        /// </summary>
        public string EngagementName { get; set; }

        /// <summary>
        /// Gets and sets engagement id
        /// </summary>
        public int EngagementID { get; set; }

        /// <summary>
        /// Gets and sets invoice amount
        /// </summary>
        public string InvoiceAmount { get; set; }

        /// <summary>
        /// Gets and sets service provider name
        /// </summary>
        public string ServiceProvider { get; set; }

        /// <summary>
        /// Gets and sets division
        /// </summary>
        public string Division { get; set; }

        /// <summary>
        /// Gets and sets approval step id
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Gets and sets division id
        /// </summary>
        public int DivisionID { get; set; }

        /// <summary>
        /// Gets and sets default approver
        /// </summary>
        public string DefaultApprover { get; set; }

        /// <summary>
        /// Gets and sets primary manager
        /// </summary>
        public string PrimaryManager { get; set; }

        /// <summary>
        /// Gets and sets business unit
        /// </summary>
        public string BusinessUnit { get; set; }

        /// <summary>
        /// Gets and sets is final invoice. 'NO' for no
        /// </summary>
        public string IsFinalInvoice { get; set; }

        /// <summary>
        /// Gets and sets service invoice status id
        /// </summary>
        public int ServiceInvoiceStatusID { get; set; }

        /// <summary>
        /// Gets and sets engagement name to be displayed. Certain applications may not display
        /// engagement name
        /// </summary>
        public string DisplayEngagementName { get; set; }

        /// <summary>
        /// Gets and sets the Service Invoice ID label. This can also represent PO Line Id
        /// </summary>
        public string ServiceInvoiceIdLabel { get; set; }

        /// <summary>
        /// Gets requisition type id
        /// </summary>
        public int RequisitionTypeId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the summary can be viewed
        /// </summary>
        public bool IsDisplayDetail { get; set; }

        /// <summary>
        /// Gets and sets ImageSource
        /// </summary>
        public string ImageSource
        {
            get { return _imageSource; }
            // Raises a change notification for ImageSource through SetProperty.
            set { SetProperty(ref _imageSource, value, nameof(ImageSource)); }
        }

        /// <summary>
        /// Gets and sets SelectedImageSource
        /// </summary>
        public ApprovalActionType SelectedImageSource
        {
            get { return _selectedImageSource; }
            // Raises a change notification for SelectedImageSource through SetProperty.
            set { SetProperty(ref _selectedImageSource, value, nameof(SelectedImageSource)); }
        }

        /// <summary>
        /// Gets and sets SelectedActionType
        /// </summary>
        public ApprovalActionType SelectedActionType
        {
            get { return _selectedActionType; }
            // Holds the action picked for this row, and raises a change notification so bound
            // views update when it changes.
            set { SetProperty(ref _selectedActionType, value, nameof(SelectedActionType)); }
        }
    }

    /// <summary>
    /// Gets service invoice attachment
    /// </summary>
    public class GetServiceInvoiceAttachmentsRequest : RequestBase
    {
        /// <summary>
        /// The invoice whose attachments are listed.
        /// </summary>
        public int ServiceInvoiceID { get; set; }
    }

    /// <summary>
    /// The attachment list starts empty, so an invoice with no attachments gives an empty list
    /// rather than null.
    /// </summary>
    public class GetServiceInvoiceAttachmentsResponse : ResponseBase
    {
        private List<ServiceInvoiceAttachment> serviceInvoiceAttachments;

        /// <summary>
        /// Creates an instance of GetServiceInvoiceAttachmentsResponse
        /// </summary>
        public GetServiceInvoiceAttachmentsResponse()
        {
            serviceInvoiceAttachments = new List<ServiceInvoiceAttachment>();
        }

        /// <summary>
        /// Gets and sets ServiceInvoiceInfoAttachment
        /// </summary>
        public List<ServiceInvoiceAttachment> ServiceInvoiceAttachments
        {
            get
            {
                return serviceInvoiceAttachments;
            }

            set
            {
                serviceInvoiceAttachments = value;
            }
        }
    }
}
