using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <seealso cref="CalbeNex.Models.ResponseBase" />
    public class RequisitionAttachmentsResponse : ResponseBase
    {
        /// <summary>
        /// The attachments
        /// </summary>
        private List<AttachmentInfo> attachments = new List<AttachmentInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RequisitionAttachmentsResponse"/> class.
        /// </summary>
        public RequisitionAttachmentsResponse()
        {
            // Reassigns the list already created by the field initializer, so Attachments is never
            // null at construction.
            attachments = new List<AttachmentInfo>();
        }

        /// <summary>
        /// Gets or sets the attachments.
        /// </summary>
        /// <value>The attachments.</value>
        public List<AttachmentInfo> Attachments
        {
            get { return attachments; }
            set { attachments = value; }
        }

        /// <summary>
        /// Total attachment count across all pages, which can exceed the size of Attachments.
        /// </summary>
        public int RecordCount { get; set; }
        /// <summary>
        /// These flags drive which upload inputs are required or shown for this requisition.
        /// </summary>
        public bool IsSowAttachment { get; set; }
        public bool IsUploadRequired { get; set; }
        public bool IsDescriptionRequired { get; set; }

        public bool IsVisibleBySuppilerVisible { get; set; }

        public bool IsCheckBoxRequired { get; set; }

        public bool IsSOWAllCheckBoxDisabled { get; set; }

        public bool IsDocuSignRequired { get; set; }

        public bool IsStatementOfWorkVisible { get; set; }

        /// <summary>
        /// Caption for the attachment checkbox when IsCheckBoxRequired is set.
        /// </summary>
        public string CheckBoxTitle { get; set; }

    }

}
