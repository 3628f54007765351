/*
 * Filter, paging and sort request for work orders. The text filters are strings, and the four
 * start-date bounds are nullable, so an unset bound is null rather than a sentinel date.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterWorkOrdersRequest : RequestBase
    {
        public int VendorID { get; set; }
        public string Divison { get; set; }
        public string ProjectVersion { get; set; }
        public string Project { get; set; }
        public string ProjectAmendment { get; set; }
        public string ProjectStatus { get; set; }
        public string ResourceLast { get; set; }
        public string ResourceFirst { get; set; }
        public DateTime? MinStartDateManager { get; set; }
        public DateTime? MaxStartDateManager { get; set; }
        public DateTime? MinStartDateSupplier { get; set; }
        public DateTime? MaxStartDateSupplier { get; set; }
        /// <summary>
        /// A string here, while WorkOrder rows carry both an int Signed and a string IsSigned.
        /// </summary>
        public string IsSigned { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
