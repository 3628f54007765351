/*
 * Request that identifies a requisition and a client, plus an object type and two object subtype
 * IDs, all as integers.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class RequisitionCustomFieldsRequest : RequestBase
    {

        public int RequisitionID { get; set; }

        public int ClientID { get; set; }

        public int ObjectTypeID { get; set; }

        public int ObjectSubTypeID { get; set; }

        public int ObjectSubTypeID2 { get; set; }


    }
}
