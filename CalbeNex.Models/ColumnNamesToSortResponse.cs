/*
 * Response that carries a string-to-string dictionary of column names and extends ResponseBase.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// ColumnNamesToSortResponse
    /// </summary>
    public class ColumnNamesToSortResponse : ResponseBase
    {
        public ColumnNamesToSortResponse()
        {
            // Starts empty, so ColumnNames is non-null on a new response until a caller assigns
            // null through the setter.
            columnNames = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets/sets ColumnNames
        /// </summary>
        private Dictionary<string, string> columnNames;
        public Dictionary<string, string> ColumnNames
        {
            get { return columnNames; }
            set { columnNames = value; }
        }
    }
}
