using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The custom fields of a SOW requisition.
    /// </summary>
    public class SowRequisitionUDFfieldResponse : ResponseBase
    {
        public List<UserDefinedFields> RequisitionCustomFields { get; set; }
    }
}
