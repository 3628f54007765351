/*
 * Shapes for a paged purchase-order item list on an engagement. Each MilestoneItemField wraps its
 * displayable values in CustomizedField, and the response collects these with visibility flags and
 * a RecordCount.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class MilestoneItemField
    {
        public CustomizedField PurchaseOrderID { get; set; }
        public CustomizedField POTitle { get; set; }
        public CustomizedField PODescription { get; set; }
        public CustomizedField POAmount { get; set; }
        public CustomizedField TrackCodeName { get; set; }
        public CustomizedField POAmountRemaining { get; set; }
        /// <summary>
        /// Plain decimal beside the CustomizedField POAmountRemaining, so the numeric value and its
        /// display field are held separately and nothing here keeps them in step.
        /// </summary>
        public decimal POAmountRemainingcalculation { get; set; }
        public CustomizedField POSpendAvailableForInvoicing { get; set; }
        public CustomizedField POTotalInvoiced { get; set; }
        public List<UserDefinedFields> UserDefinedFields { get; set; }
        public int POrderID { get; set; }
    }

    public class EngagementMilestonePOItemsRequest : RequestBase
    {
        public int EngagementID { get; set; }
        public int ClientID { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
    }

    public class EngagementMilestonePOItemsResponse : ResponseBase
    {
        private List<MilestoneItemField> poItemsMilestoneFieldCollection;
        public List<MilestoneItemField> POItemsMilestoneFieldCollection
        {
            // Lazily creates an empty list on first read, so this getter never returns null.
            get { return poItemsMilestoneFieldCollection ?? (poItemsMilestoneFieldCollection = new List<MilestoneItemField>()); }
            set { poItemsMilestoneFieldCollection = value; }
        }

        public bool IsAddEngagementItemsVisible { get; set; }
        public bool IsPOItemsActionColumnVisible { get; set; } 
        public int RecordCount { get; set; }
    }
}
