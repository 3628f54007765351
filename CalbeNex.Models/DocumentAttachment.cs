/*
 * Describes one uploaded document attachment: IDs that link it to a document, section and owning
 * object, file naming, audit fields, and display-ready text and color. The expiration, issued and
 * uploaded dates each appear as a DateTime, a String form and a Formatted form. Nothing here keeps
 * these forms in step, so each must be set separately.
 */
using System;
using Xamarin.Forms;

namespace CalbeNex.Models
{
    public class DocumentAttachment
    {
        public int DocID { get; set; }
        public string DocumentName { get; set; }
        public int AttachmentID { get; set; }
        public string ActualFileName { get; set; }
        public string RelativePath { get; set; }
        public string Description { get; set; }
        public int DocSectionID { get; set; }
        public string SectionName { get; set; }
        public string UploadedBy { get; set; }
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int ClientDocID { get; set; }
        /// <summary>
        /// Nullable, so null means no expiration date is set; the string forms are separate members
        /// and are not derived from it.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        public string ExpirationDateString { get; set; }
        /// <summary>
        /// A Xamarin.Forms Color, which ties this model to that UI library; callers set it, and it
        /// is not computed from the expiration date here.
        /// </summary>
        public Color DisplayedExpirationDateColor { get; set; }
        public int CreatedByID { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UploadedOn { get; set; }
        public string UploadedOnDateString { get; set; }
        public int ModifiedByID { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string UpdatedByLogin { get; set; }
        public string ImpersonatedByUser { get; set; }
        public string FormattedCreatedDate { get; set; }
        public string FormattedUploadedOnDate { get; set; }
        public string FormattedExpirationDate { get; set; }
        public bool IsVendorVisible { get; set; }
        public bool IsComplianceDocument { get; set; }
        public int MasterSupplierMBEAttachmentMappingID { get; set; }
        public bool IsDescriptionRequired { get; set; }
        public bool HasExpiredAttachment { get; set; }
        public bool IsArchived { get; set; }
        public int EntityID { get; set; }
        public string DiversityCertificationName { get; set; }
        public string IssuingAuthority { get; set; }
        /// <summary>
        /// Nullable like ExpirationDate; IssuedDateString and FormattedIssuedDate are set
        /// independently of it.
        /// </summary>
        public DateTime? IssuedDate { get; set; }
        public string IssuedDateString { get; set; }
        public string FormattedIssuedDate { get; set; }
        public string DocType { get; set; }
        public bool IsNonCompliant { get; set; }
    }
}
