/*
 * Asks for a page of proxy approvers, optionally narrowed by client.
 */
namespace CalbeNex.Models
{
    public class ProxyManagerOnlyRequest : RequestBase
    {
        public int Offset { get; set; }

        public int PageSize { get; set; }

        public int? ClientID { get; set; }
    }
}
