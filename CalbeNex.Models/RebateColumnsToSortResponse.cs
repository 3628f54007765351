/*
 * Response mapping sortable rebate columns as string key-value pairs. The dictionary starts empty
 * from the constructor, but the setter may replace it, even with null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Response class for rebate columns to sort controller
    /// </summary>
    public class RebateColumnsToSortResponse : ResponseBase
    {
        public RebateColumnsToSortResponse()
        {
            columnNames = new Dictionary<string, string>();
        }

        private Dictionary<string, string> columnNames;

        public Dictionary<string, string> ColumnNames
        {
            get
            {
                return columnNames;
            }
            set
            {
                columnNames = value;
            }
        }
    }
}
