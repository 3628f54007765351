/*
 * One right granted to a proxy manager: it links the right and the object it covers to a contact,
 * with display text and checked and visible state.
 */
namespace CalbeNex.Models
{
    public class ProxyManagerRights
    {
        public int ProxyManagerRightsID { get; set; }

        public int ProxyObjectRightsID { get; set; }

        public int ProxyManagerID { get; set; }

        public int ContactID { get; set; }

        /// <summary>
        /// Says whether this right applies to the object; Checked below is a separate flag.
        /// </summary>
        public bool IsAllowedForObject { get; set; }

        public int ProxyRightsID { get; set; }

        public int ProxyObjectsID { get; set; }

        public int UserType { get; set; }

        public string ProxyRightsName { get; set; }

        public string ProxyObjectsName { get; set; }

        public bool Visible { get; set; }

        public bool Checked { get; set; }

        public int ProxyManagerContactID { get; set; }

        /// <summary>
        /// IsDeleted and IsAdded mark a row as removed or newly added within the list sent back in
        /// InsertOrUpdateProxyManagerRequest.
        /// </summary>
        public bool IsDeleted { get; set; }

        public bool IsAdded { get; set; }
    }
}
