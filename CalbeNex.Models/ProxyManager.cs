/*
 * A proxy manager row as listed back to the user. Its start and end dates are strings, unlike the
 * DateTime dates in ReqProxyManager.
 */
namespace CalbeNex.Models
{
    public class ProxyManager
    {
        public int ProxyManagerID { get; set; }

        public int ContactID { get; set; }

        public int ProxyManagerContactID { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string ProxyManagerName { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// A separate flag from IsDeleted, so a row can be marked invalid without being marked
        /// deleted.
        /// </summary>
        public bool Invalid { get; set; }

        public int? ClientID { get; set; }
    }
}
