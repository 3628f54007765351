/*
 * Upload request carrying user context, the file bytes and attachment metadata. It closely mirrors
 * DocumentAttachment, but holds ExpirationDate and IssuedDate as strings instead of nullable
 * DateTime. It has no String-suffixed date or Color display members, and it adds user, client and
 * vendor details, FileContent and IsRequiredDocument. Copying from a DocumentAttachment therefore
 * means turning those two dates into text.
 */
using System;

namespace CalbeNex.Models
{
    public class SaveDocumentAttachmentRequest : RequestBase
    {
        public int UserID { get; set; }
        public int ClientID { get; set; }
        public int VendorID { get; set; }
        public int UserType { get; set; }
        public string UserName { get; set; }
        public int UserPreferredLanguageID { get; set; }
        public int UserPreferredCNLanguageID { get; set; }
        public string UserPreferredLanguageName { get; set; }
        public int UserPreferredTimeZoneID { get; set; }
        public string UserPreferredTimeZoneName { get; set; }
        public string UserCulture { get; set; }
        public int ZCWUserID { get; set; }
        public Guid UserGUID { get; set; }
        /// <summary>
        /// The whole file is held in memory as bytes; null unless the caller fills it.
        /// </summary>
        public byte[] FileContent { get; set; }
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
        /// A string, unlike the DateTime? in DocumentAttachment, so the caller chooses the text
        /// format.
        /// </summary>
        public string ExpirationDate { get; set; }
        public int CreatedByID { get; set; }
        /// <summary>
        /// CreatedDate, UploadedOn and ModifiedDate are non-nullable, so any left unset hold
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime UploadedOn { get; set; }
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
        public string IssuedDate { get; set; }
        public string FormattedIssuedDate { get; set; }
        public string DocType { get; set; }
        public bool IsNonCompliant { get; set; }
        /// <summary>
        /// Only on this request; DocumentAttachment has no such member.
        /// </summary>
        public bool IsRequiredDocument { get; set; }
    }
}
