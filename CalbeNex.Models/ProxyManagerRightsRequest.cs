/*
 * Asks for the rights matrix of one proxy manager, identified by manager, contact and client.
 */
namespace CalbeNex.Models
{
    public class ProxyManagerRightsRequest : RequestBase
    {
        public int ProxyManagerID { get; set; }

        public int ProxyManagerContactID { get; set; }

        public int ContactID { get; set; }

        public int ClientID { get; set; }
    }
}
