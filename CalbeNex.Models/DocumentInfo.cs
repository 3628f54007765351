/*
 * Describes one document record: its template and section, status and signature state, envelope
 * and project links, separate copies of old values, up to five pairs of signature locators, raw
 * PDF bytes and the signers. SignerInfo, declared alongside, gives each signer's name, email, user
 * type and sign order. No member has an initializer, so every list, string and nullable starts
 * null.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class DocumentInfo
    {
        public int DocID { get; set; }
        public int DocSectionID { get; set; }
        /// <summary>
        /// Stored as a byte, not a bool, as is Dynamic.
        /// </summary>
        public byte Enrollment { get; set; }
        public byte Dynamic { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string MultiItemSPName { get; set; }
        public int? StateFormTypeID { get; set; }
        public bool TriggerBIOrder { get; set; }
        public bool RequireSignature { get; set; }
        /// <summary>
        /// Null when no template is set; EnvelopeID below is likewise a nullable Guid.
        /// </summary>
        public Guid? TemplateID { get; set; }
        public bool IsDocumentCollection { get; set; }
        public int? SignPositionX { get; set; }
        public int? SignPositionY { get; set; }
        public bool CanExpire { get; set; }
        public string Description { get; set; }
        public string CountryCode { get; set; }
        public bool TrackDuringEnrollment { get; set; }
        public int DocOrder { get; set; }
        public string DocNameWithID { get; set; }
        public string StateFormType { get; set; }
        public string ResourceCode { get; set; }
        public int VendorID { get; set; }
        public int ContactID { get; set; }
        public int? ResourceID { get; set; }
        public string WorkState { get; set; }
        public string ResidentState { get; set; }
        public string ReciprocalDoc { get; set; }
        public int ClientDocID { get; set; }
        public int ClientID { get; set; }
        public int TrackID { get; set; }
        /// <summary>
        /// An integer rather than a bool, as are IsSignedByDocusign, ClientLevelDoc and
        /// TrackingDoc. DocumentsData.IsSigned is a bool, so copying between the two needs an
        /// explicit conversion.
        /// </summary>
        public int IsSigned { get; set; }
        public int DocumentStatusID { get; set; }
        public string DocumentStatusName { get; set; }
        /// <summary>
        /// SOWDocumentModel and WorkOrder also hold the envelope as a Guid?, while
        /// AssignToSomeoneElseSOWDocumentRequest carries it as a string.
        /// </summary>
        public Guid? EnvelopeID { get; set; }
        public int? ProjID { get; set; }
        public string ProjName { get; set; }
        public string ProjectVersion { get; set; }
        public DateTime? SignDate { get; set; }
        public string SignedBy { get; set; }
        public int IsSignedByDocusign { get; set; }
        public string SectionName { get; set; }
        public int ClientLevelDoc { get; set; }
        public int TrackingDoc { get; set; }
        public int DocSectionDisplayOrder { get; set; }
        public int ClientDocTotal { get; set; }
        public string ErrorMsg { get; set; }
        public int MasterSupplierID { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? DueDate { get; set; }
        public int ErrorMessageDisplaySection { get; set; }
        public string Notes { get; set; }
        public DateTime? ArchivedDate { get; set; }
        public int EnrollmentDocumentID { get; set; }
        public int? EnrollmentID { get; set; }
        public bool DisplayRegenerateDocumentLink { get; set; }
        public bool DisplayStatusUpdateLink { get; set; }
        public bool DisplayInvalidDocusignEnvelopMsg { get; set; }
        public bool IsEditMode { get; set; }
        /// <summary>
        /// OldDocumentStatusID, OldExpirationDate and OldDueDate are separate copies kept beside
        /// the current values. Nothing in this type fills or compares them, so whoever edits the
        /// record must set them.
        /// </summary>
        public int OldDocumentStatusID { get; set; }
        public DateTime? OldExpirationDate { get; set; }
        public DateTime? OldDueDate { get; set; }
        public int ModifiedByID { get; set; }
        public int ResourceChangeRequestDocumentID { get; set; }
        public string RelativePath { get; set; }
        public bool DisplayWaiveLink { get; set; }
        /// <summary>
        /// Five numbered pairs of signature and signature-date locator strings (Counter,
        /// unprefixed, Third, Fourth and Fifth), which allows at most five such pairs per document.
        /// They are plain strings with no validation here.
        /// </summary>
        public string DynamicCounterDocuSignSignatureLocator { get; set; }
        public string DynamicCounterDocuSignSignatureDateLocator { get; set; }
        public string DynamicDocuSignSignatureLocator { get; set; }
        public string DynamicDocuSignSignatureDateLocator { get; set; }
        public string DynamicThirdDocuSignSignatureLocator { get; set; }
        public string DynamicThirdDocuSignSignatureDateLocator { get; set; }
        public string DynamicFourthDocuSignSignatureLocator { get; set; }
        public string DynamicFourthDocuSignSignatureDateLocator { get; set; }
        public string DynamicFifthDocuSignSignatureLocator { get; set; }
        public string DynamicFifthDocuSignSignatureDateLocator { get; set; }

        public int AttachmentID { get; set; }

        public bool IsArchived { get; set; }

        public bool IsRegenerated { get; set; }
        /// <summary>
        /// Raw file content held in memory; null unless a caller assigns it.
        /// </summary>
        public byte[] PdfBytes { get; set; }
        /// <summary>
        /// A list of SignerInfo entries; null until assigned.
        /// </summary>
        public List<SignerInfo> SignerInfos { get; set; }
        public int DocuSignPageNumber { get; set; }
        public string SignedDocumentPath { get; set; }
        public int? EmpClassID { get; set; }
        /// <summary>
        /// A list of string pairs, null until assigned; Item1 and Item2 carry no names here.
        /// </summary>
        public List<Tuple<string, string>> Tabs { get; set; }
        public int DocusignHistoryid { get; set; }
        public bool IsPendingDocument { get; set; }
        public bool RequireDocumentToCollectPII { get; set; }
        public bool IsDynamicSignatureLocation { get; set; }
        public string DocuSignUrl { get; set; }
        public string DownloadFilePath { get; set; }
        public int ReqId { get; set; }
        public int EngagementId { get; set; }
        public int EngagementChangeRequestId { get; set; }

        /// <summary>
        /// This and RequireManagerSignature are ints, while RequireMSPSignature is a bool, so the
        /// three signature requirements need different tests.
        /// </summary>
        public int RequireServiceProviderSignature { get; set; }
        public int RequireManagerSignature { get; set; }
        public bool RequireMSPSignature { get; set; }
    }
    /// <summary>
    /// One signer, listed through DocumentInfo.SignerInfos. UserType is an int code and SignOrder
    /// an int position; neither is checked here for range or duplicates.
    /// </summary>
    public class SignerInfo
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public int UserType { get; set; }
        public int SignOrder { get; set; }
    }
}
