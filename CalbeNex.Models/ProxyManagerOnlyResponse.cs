/*
 * Returns an observable list of proxy approvers together with the total record count.
 */
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
    public class ProxyManagerOnlyResponse : ResponseBase
    {
        public ObservableCollection<ProxyApprover> ProxyApproverList { get; set; }

        public int RecordCount { get; set; }
    }
}
