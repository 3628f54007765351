/*
 * Returns a page of open requisitions with a separately set total record count.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class FilterOpenRequisitionsResponse : ResponseBase
    {
        public List<OpenRequisition> Requisitions { get; set; }
        public int RecordCount { get; set; }
    }
}
