/*
 * Models the document-list step of enrollment. ResourceDocumentListInfoResponse wraps
 * ResourceDocumentsInfo with the shared template and navigation objects. ResourceDocumentsInfo
 * holds a DocSectionInfo for a section and a CompletedDocumentInfo with pending, completed and
 * counter-signature lists. The constructors create the nested objects but no lists, so every
 * List<DocumentInfo> here starts null. ResourceDocumentsInfo, DocSectionInfo and
 * CompletedDocumentInfo each have their own ReturnURLAfterDocuSign, and each is set separately.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ResourceDocumentListInfoResponse : ResponseBase
    {
        public ResourceDocumentListInfoResponse()
        {
            ResourceDocumentsInfo = new ResourceDocumentsInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
        public ResourceDocumentsInfo ResourceDocumentsInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
    }

    public class ResourceDocumentsInfo
    {
        public ResourceDocumentsInfo()
        {
            DocSectionInfo = new DocSectionInfo();
            CompletedDocumentInfo = new CompletedDocumentInfo();
        }
        public DocSectionInfo DocSectionInfo { get; set; }
        public CompletedDocumentInfo CompletedDocumentInfo { get; set; }
        public bool DisplayEnrollmentSelection { get; set; }
        public int EnrollmentID { get; set; }
        public int? EmpClassID { get; set; }
        public string ReturnURLAfterDocuSign { get; set; }
        public string xDocApiKey { get; set; }
        public string xDocApiValue { get; set; }
    }


    public class DocSectionInfo
    {
        public int DocSectionID { get; set; }
        public int DocSectionDislayOrder { get; set; }
        public string SectionName { get; set; }
        public int ClientDocTotal { get; set; }
        public bool RequiredDocumentSigning { get; set; }
        public int ResourceID { get; set; }
        public int VendorID { get; set; }
        public int EnrollStatusID { get; set; }
        public string ErrorMsg { get; set; }
        public bool FromEnrollment { get; set; }
        /// <summary>
        /// Two separate DocumentInfo lists. Neither is created here, so both read null until
        /// assigned.
        /// </summary>
        public List<DocumentInfo> documentList { get; set; }
        public List<DocumentInfo> docSectionList { get; set; }
        public string ReturnURLAfterDocuSign { get; set; }
    }

    public class CompletedDocumentInfo
    {
        public CompletedDocumentInfo()
        {
            // A bool would otherwise default to false, so the pending list starts visible and
            // stays so until a caller sets the flag to false.
            IsPendingDocumentListVisible = true;
        }
        public List<DocumentInfo> PendingDocumentList { get; set; }
        public List<DocumentInfo> CompletedDocumentList { get; set; }
        public List<DocumentInfo> CounterSignatureDocumentList { get; set; }
        public string ReturnURLAfterDocuSign { get; set; }
        public bool IsPendingDocumentListVisible { get; set; }
    }
}
