/*
 * Returns an observable list of proxy managers plus the total count for paging.
 */
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
    public class ProxyManagerResponse : ResponseBase
    {
        public ObservableCollection<ProxyManager> ProxyManagers { get; set; }

        public int RecordCount { get; set; }
    }
}
