using Xamarin.Forms;
using CalbeNex.Common;

namespace CalbeNex.Models
{
    /// <summary>
    /// Model for service invoice attachment
    /// </summary>
    public class ServiceInvoiceAttachment
    {
        /// <summary>
        /// Gets and sets service invoice attachment ID
        /// </summary>
        public int ServiceInvoiceAttachmentID { get; set; }

        /// <summary>
        /// Gets and sets service invoice attachment name
        /// </summary>
        public string AttachmentName { get; set; }

        /// <summary>
        /// Gets and sets description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets and sets relative path
        /// </summary>
        public string RelativePath { get; set; }

        /// <summary>
        /// Gets and sets uploaded on
        /// </summary>
        public string UploadedOn { get; set; }

        /// <summary>
        /// Gets and sets uploaded by
        /// </summary>
        public string UploadedBy { get; set; }

        /// <summary>
        /// Gets and sets description visibility
        /// </summary>
        public bool DescriptionVisibility
        {
            get
            {
                // Both null and "" count as missing, so the description row hides in either case.
                return !string.IsNullOrEmpty(Description);
            }
        }

        /// <summary>
        /// Gets and sets uploaded by visibility
        /// </summary>
        public bool UploadedByVisibility
        {
            get
            {
                return !string.IsNullOrEmpty(UploadedBy);
            }
        }

        /// <summary>
        /// Gets and sets uploaded on visibility
        /// </summary>
        public bool UploadedOnVisibility
        {
            get
            {
                return !string.IsNullOrEmpty(UploadedOn);
            }
        }

        /// <summary>
        /// Gets and sets description height
        /// </summary>
        public GridLength DescriptionHeight
        {
            get
            {
                // The row height follows the visibility flag, so a hidden field also gives up its
                // space in the grid.
                if (!DescriptionVisibility)
                {
                    // This converts implicitly to a GridLength of 0, which collapses the row.
                    return 0;
                }

                // Auto sizes the row to fit its content.
                return GridLength.Auto;
            }
        }

        /// <summary>
        /// Gets and sets uploaded by height
        /// </summary>
        public GridLength UploadedByHeight
        {
            get
            {
                if (!UploadedByVisibility)
                {
                    return 0;
                }

                return GridLength.Auto;
            }
        }

        /// <summary>
        /// Gets and sets uploaded on height
        /// </summary>
        public GridLength UploadedOnHeight
        {
            get
            {
                if (!UploadedOnVisibility)
                {
                    return 0;
                }

                return GridLength.Auto;
            }
        }
    }
}
