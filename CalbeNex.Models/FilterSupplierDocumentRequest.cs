/*
 * Filter, paging and sort request for supplier documents. The four date bounds are non-nullable
 * DateTime, so an unset bound holds DateTime.MinValue rather than null, unlike in
 * FilterWorkOrdersRequest.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterSupplierDocumentRequest : RequestBase
    {
        public int VendorID { get; set; }
        public string Status { get; set; }
        public DateTime MinSignDate { get; set; }
        public DateTime MaxSignDate { get; set; }
        public DateTime MinAttachExpDate { get; set; }
        public DateTime MaxAttachExpDate { get; set; }
        public int DocumentsTabId { get; set; }
        public int MasterSupplierID { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
