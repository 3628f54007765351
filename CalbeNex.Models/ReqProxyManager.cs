/*
 * A proxy manager entry sent in InsertOrUpdateProxyManagerRequest. It matches ProxyManager except
 * that its dates are DateTime, not strings.
 */
using System;

namespace CalbeNex.Models
{
    public class ReqProxyManager
    {
        public int ProxyManagerID { get; set; }

        public int ContactID { get; set; }

        public int ProxyManagerContactID { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset start or end date holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string ProxyManagerName { get; set; }

        public bool IsDeleted { get; set; }

        public bool Invalid { get; set; }

        public int? ClientID { get; set; }
    }
}
