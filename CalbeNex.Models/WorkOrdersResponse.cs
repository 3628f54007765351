/*
 * Response holding a WorkOrder list, null until set, and a record count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class WorkOrdersResponse : ResponseBase
    {
        public List<WorkOrder> WorkOrders { get; set; }
        public int RecordCount { get; set; }
    }
}
