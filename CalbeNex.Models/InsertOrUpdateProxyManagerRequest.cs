/*
 * Saves a user's out-of-office state together with their proxy managers and the rights each one
 * holds, scoped by an optional client ID.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class InsertOrUpdateProxyManagerRequest : RequestBase
    {
        public bool OutOfOfficeActive { get; set; }

        public bool ReceiveEmailDuringOutOfOffice { get; set; }
        /// <summary>
        /// Uses ReqProxyManager, whose start and end dates are DateTime, unlike the string dates in
        /// ProxyManager.
        /// </summary>
        public List<ReqProxyManager> ProxyManagers { get; set; }

        public List<ProxyManagerRights> ProxyManagerRights { get; set; }

        public int? ClientID { get; set; }

        public int SelectedProxyManagerID { get; set; }
    }
}
