/*
 * Paged request holding tab and contact IDs with an offset and a page size.
 */
namespace CalbeNex.Models
{
    public class DocumentDashletDataRequest : RequestBase
    {
        public int DocumentTab { get; set; }
        public int ContactId { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
    }
}
