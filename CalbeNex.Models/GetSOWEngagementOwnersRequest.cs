/*
 * Asks for one page of an engagement's owners, given a page size and an offset.
 */
namespace CalbeNex.Models
{
    public class GetSOWEngagementOwnersRequest : RequestBase
    {
        public int EngagementID { get; set; }

        public int PageSize { get; set; }

        public int Offset { get; set; }
    }
}
