using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Request Object for SOW Engagement Column Names To Sort.
    /// </summary>
    public class SOWEngagementColumnsToSortRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int RecordTypeID { get; set; }
        public int SortColumnFor { get; set; }
    }

    /// <summary>
    /// Response object for SOW Engagement Column Names To Sort.
    /// </summary>
    public class SOWEngagementColumnNamesToSortResponse : ResponseBase
    {
        private Dictionary<String, String> _sowColumnNames;
        /// <summary>
        /// The map starts empty so a response with no columns can still be enumerated.
        /// </summary>
        public SOWEngagementColumnNamesToSortResponse()
        {
            _sowColumnNames = new Dictionary<string, string>();
        }
        /// <summary>
        /// Maps column keys to names; keys must be unique, and adding a duplicate key throws.
        /// </summary>
        public Dictionary<String, String> SOWColumnNames
        {
            get { return _sowColumnNames; }
            // A null set is stored as is and the getter then returns null.
            set { _sowColumnNames = value; }
        }
    }
}
