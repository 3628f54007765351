namespace CalbeNex.Models
{
    /// <summary>
    /// The engagement description of a SOW requisition.
    /// </summary>
    public class SowRequisitionEngagementDetailResponse : ResponseBase
    {
        public CustomizedField EngagementDescription { get; set; }
    }
}
