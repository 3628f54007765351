namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// The document list a DocumentsListPage shows (its documents tab).
    /// </summary>
    public enum DocumentsType
    {
        RequiredDocuments = SupplierDocumentsTabEnum.DocumentsTab,
        DiversityCertification = SupplierDocumentsTabEnum.DiversityCertificationsTab
    }
}
