/*
 * Defines FilterApproveData, an integer value paired with a name, and a request that gives a
 * client, requisition type and contact ID, plus strings for the sort, the selected columns, a DB
 * column and a property.
 */
namespace CalbeNex.Models
{
  public  class FilterApproveData
    {
        public int DataValue { get; set; }
        public string DataName { get; set; }

    }
    public class  GetFilterDataForApproveSARequest : RequestBase
    {
        public int ClientID { get; set; }
        public int RequisitionTypeID { get; set; }
        public int ContactID { get; set; }
        public  string SortString { get; set; }
        public  string SelectColumns { get; set; }
        public  string DBColumn { get; set; }
        public  string DbProperty { get; set; }
    }
}
