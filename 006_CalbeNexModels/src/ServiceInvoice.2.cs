using System.Collections.Generic;

using CalbeNex.Utilities;

namespace CalbeNex.Models
{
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
