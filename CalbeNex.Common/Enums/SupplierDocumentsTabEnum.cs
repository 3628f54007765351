/*
 * Supplier document tab ids; codes 2 and 3 name no tab.
 */
namespace CalbeNex.Common.Enums
{
    public enum SupplierDocumentsTabEnum
    {
        DocumentsTab = 1,
        WorkOrdersTab = 4,
        DiversityCertificationsTab = 5,
        WorkerDocumentsTab = 6
    }
}
