/*
 * A response carrying a string-to-string map of column names. The constructor creates the map
 * empty, so callers can add entries without a null check.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SOWTimesheetColumnsToSortResponse:ResponseBase
    {
        private Dictionary<string, string> columnNames;
        public SOWTimesheetColumnsToSortResponse()
        {

            columnNames = new Dictionary<string, string>();

        }

        public Dictionary<string, string> ColumnNames
        {
            get
            {
                return columnNames;
            }
            // This setter accepts null, which replaces the empty map that the constructor created.
            set
            {
                columnNames = value;
            }
        }
    }
}
