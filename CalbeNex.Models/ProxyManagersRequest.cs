/*
 * Asks for one page of proxy managers, with an optional client ID.
 */
namespace CalbeNex.Models
{
    public class ProxyManagersRequest : RequestBase
    {
        public int Offset { get; set; }

        public int PageSize { get; set; }

        public int? ClientID { get; set; }
    }
}
