namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Document section IDs (DocSectionID) of the documents signed through DocuSign. They follow
    /// DocSection's IDs (1 is Enrollment_Documents, 2 Reference_Documents), which they must not reuse.
    /// </summary>
    public enum eSignDocumentsSectionTypeEnum
    {
        VendorInvoiceAndOneTime_DocuSignFile = 21,
        OneTimePayment_DocuSignFile = 22
    }
}
