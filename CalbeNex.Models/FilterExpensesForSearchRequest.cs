/*
 * Holds the search filters, paging and sort settings for the expense report search. Text,
 * date-range and status filters sit beside client and vendor IDs. Offset and PageSize pick one
 * page of results, and SortColumnName with IsSortInAscendingOrder sets the order.
 */
using System;
using System.Collections.Generic;



namespace CalbeNex.Models
{
    public class FilterExpensesForSearchRequest : RequestBase
    {
        /// <summary>
        /// Unlike the other expense requests, VendorID here is not nullable, so an unset vendor
        /// arrives as zero.
        /// </summary>
        public int VendorID { get; set; }
        public int ClientID { get; set; }
        public string ClientName { get; set; }
        public int ExpenseReportID { get; set; }
        public string ProjectName { get; set; }
        public string ExpRptDesc { get; set; }
        /// <summary>
        /// StartDate/EndDate and MinSubmitDate/MaxSubmitDate are nullable pairs, so either end of a
        /// range can be left open.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? MinSubmitDate { get; set; }
        public DateTime? MaxSubmitDate { get; set; }
        public string ResourceName { get; set; }
        /// <summary>
        /// Starts as an empty list, so a request with no statuses added still has a list to read.
        /// </summary>
        public List<Statuses> Statuses { get; set; } = new List<Statuses>();
        /// <summary>
        /// Offset is how many rows to skip and PageSize how many to return; for example Offset 40
        /// with PageSize 20 asks for the third page of 20.
        /// </summary>
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
