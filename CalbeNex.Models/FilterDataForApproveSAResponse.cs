/*
 * Response returning FilterApproveData pairs in a list the constructor creates empty, together
 * with a RecordCount that is set separately from the list's Count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
  public  class FilterDataForApproveSAResponse:ResponseBase
    {
        private List<FilterApproveData> filterDataApprove;
        public List<FilterApproveData> FilterDataApprove { get { return filterDataApprove; } set { filterDataApprove = value; } }

        public FilterDataForApproveSAResponse()
        {

            filterDataApprove = new List<FilterApproveData>();
        }
        public int RecordCount { get; set; }
    }
}
