/*
 * Request carrying one documents tab ID beyond the RequestBase members.
 */
namespace CalbeNex.Models
{
    public class DocumentColumnsToSortRequest : RequestBase
    {
        public int DocumentsTabId { get; set; }
    }
}
