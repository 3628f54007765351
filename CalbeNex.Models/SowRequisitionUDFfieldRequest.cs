namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the custom fields of one SOW requisition.
    /// </summary>
    public class SowRequisitionUDFfieldRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int ClientID { get; set; }
        public int RequisitionTypeID { get; set; }
    }
}
