/*
 * Returns the out-of-office settings with the approver and proxy manager lists and a record count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class OutOfOfficeSettingsResponse : ResponseBase
    {
        public List<ProxyApprover> ProxyApproverList { get; set; }

        public OutOfOfficeSettings OutOfOfficeSettings { get; set; }

        public List<ProxyManager> ProxyManagers { get; set; }

        public int RecordCount { get; set; }
    }
}
