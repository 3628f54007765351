/*
 * Response mapping sortable misc-document columns as string pairs. The constructor starts the
 * dictionary empty, but the setter may replace it.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Response class for Misc doc columns to sort controller
    /// </summary>
    public class MiscDocColumnsToSortResponse : ResponseBase
    {
        public MiscDocColumnsToSortResponse()
        {
            columnNames = new Dictionary<string, string>();
        }

        /// <summary>
        /// Being a Dictionary, each column key can appear only once.
        /// </summary>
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
