namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Document section IDs (DocSectionID) of the documents signed through DocuSign.
    /// </summary>
    public enum eSignDocumentsSectionTypeEnum
    {
        VendorInvoiceAndOneTime_DocuSignFile = 1,
        OneTimePayment_DocuSignFile = 2
    }
}
