/*
 * Describes one page of a candidate search. Offset and PageSize choose the page, a column name and
 * a direction set the order, and the remaining fields filter the results.
 */
using System;
namespace CalbeNex.Models
{
    public class FilterAllCandidatesRequest : RequestBase
    {
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public int ReqID { get; set; }
        public int MasterSupplierID { get; set; }
        public int ClientID { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public string CandidateName { get; set; }
        public string Location { get; set; }
        public string PreferredJob { get; set; }
        /// <summary>
        /// Nullable, so "no status filter" stays distinct from a status ID of zero.
        /// </summary>
        public int? StatusID { get; set; }
        /// <summary>
        /// Each bound of the date-available range is nullable, so either end can be left open.
        /// </summary>
        public DateTime? MinRequisitionDateAvailable { get; set; }
        public DateTime? MaxRequisitionDateAvailable { get; set; }
    }
}
