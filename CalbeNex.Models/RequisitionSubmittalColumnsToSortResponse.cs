/*
 * Response returning ColumnNames as a string-to-string map that the constructor creates empty.
 * Dictionary keys are unique, so each key maps to exactly one string.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class RequisitionSubmittalColumnsToSortResponse:ResponseBase
    {
        private Dictionary<string, string> columnNames;
        public RequisitionSubmittalColumnsToSortResponse()
        {

            columnNames = new Dictionary<string, string>();
        }
        public Dictionary<string, string> ColumnNames { get { return columnNames; } set { columnNames = value; } }
    }
}
