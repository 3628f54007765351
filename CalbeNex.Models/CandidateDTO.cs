/*
 * Plain data holders for sorting: option and column/order pairs, a timesheet-approval flag on a
 * request, and a response whose constructor starts its name-to-name column map empty.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SortOption
    {
        public int ID { get; set; }
        public string Text { get; set; }
    }

    public class ColumnNamesToSort
    {
        public string SortByName { get; set; }
        public string SortByValue { get; set; }
    }
    public class SortOrderBy
    {
        public string SortOrderByName { get; set; }
        public bool SortOrderByValue { get; set; }
    }
    public class GetAllCandidatesColumnsToSortRequest : RequestBase
    {
        public bool IsApprovedTimesheet { get; set; }
    }

    public class GetMatchingCandidatesColumnsToSortResponse : ResponseBase
    {
        private Dictionary<string, string> columnNames;
        public GetMatchingCandidatesColumnsToSortResponse()
        {
            columnNames = new Dictionary<string, string>();
        }

        /// <summary>
        /// The setter replaces the whole dictionary and accepts null. Keys use the default
        /// case-sensitive comparison, and calling Add with an existing key throws.
        /// </summary>
        public Dictionary<string, string> ColumnNames
        {
            get { return columnNames; }
            set { columnNames = value; }
        }
    }

}
