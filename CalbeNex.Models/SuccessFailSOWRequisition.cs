namespace CalbeNex.Models
{
    /// <summary>
    /// One SOW requisition of a batch approve or decline answer.
    /// </summary>
    public class SuccessFailSOWRequisition
    {
        public int RequisitionID { get; set; }
        public string EngagementName { get; set; }
        public string UpdatedDate { get; set; }
    }
}
