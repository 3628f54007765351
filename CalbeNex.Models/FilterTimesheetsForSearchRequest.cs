/*
 * Carries the search filters, paging window and sort choice for one timesheet list query.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Filters and pages the timesheets of the view list.
    /// </summary>
    public class FilterTimesheetsForSearchRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public int ResourceID { get; set; }
        public int VendorID { get; set; }
        public string ResourceCode { get; set; }
        public string ResourceFirstName { get; set; }
        public string ResourceLastName { get; set; }
        public string ProjectName { get; set; }
        public string ProjectVersion { get; set; }
        /// <summary>
        /// PayAmount is kept as text, not as a number.
        /// </summary>
        public string PayAmount { get; set; }
        /// <summary>
        /// Unlike the approval filters, these date bounds are nullable, so an unset bound is null
        /// rather than DateTime.MinValue.
        /// </summary>
        public DateTime? MinPeriodEnding { get; set; }
        public DateTime? MaxPeriodEnding { get; set; }
        public DateTime? MinSubmitDate { get; set; }
        public DateTime? MaxSubmitDate { get; set; }
        /// <summary>
        /// Null unless set. It is a list, so several statuses can be sent at once.
        /// </summary>
        public List<Statuses> Statuses { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
