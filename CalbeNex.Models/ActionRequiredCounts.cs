using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Items waiting for the user, keyed by action (for example "engagementdocuments").
    /// </summary>
    public class ActionRequiredCounts
    {
        public bool DisplaySOWActionRequired { get; set; }
        public List<KeyValuePair<string, int>> SOWActionRequiredList { get; set; }
    }
}
