/*
 * Shapes for purchase-order line items. A paged list request is scoped by PurchaseOrderID and
 * EngagementID, and its response holds MilestoneLineItemField rows whose displayable values are
 * wrapped in CustomizedField. A save request sends edited values as plain strings, together with a
 * nested POLineItem that holds the identifying IDs.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class MilestoneLineItemField
    {
        public bool IsServiceInvoiceExist { get; set; }
        public CustomizedField POLineItemOrderId { get; set; }
        public CustomizedField POLTitle { get; set; }
        public CustomizedField POLDescription { get; set; }
        public CustomizedField PurchaseOrderLineItemID { get; set; }
        public CustomizedField POLAmount { get; set; }
        public CustomizedField POLAmountReleasedForInvoicing { get; set; }
        public CustomizedField POLAmountInvoiced { get; set; }
        public CustomizedField POLAmountRemaining { get; set; }
        public CustomizedField POLStartDate { get; set; }
        public CustomizedField POLEstimatedCompletionDate { get; set; }
        public CustomizedField POLActualCompletionDate { get; set; }
        /// <summary>
        /// Updated and UpdatedBy are plain strings, not CustomizedField wrappers like the fields
        /// around them.
        /// </summary>
        public string Updated { get; set; }
        public string UpdatedBy { get; set; }
        public CustomizedField TrackCodeName { get; set; }
        public CustomizedField TaxTrackCodeName { get; set; }
        /// <summary>
        /// Nullable, so a row whose purchase order was never assigned reads null; POLineItemOrderId
        /// above is a CustomizedField and POLItemOrderId below is a plain int.
        /// </summary>
        public int? PurchaseOrderID { get; set; }
        public List<UserDefinedFields> UserDefinedFields { get; set; }
        public int POLItemOrderId { get; set; }
    }

    public class EngagementMilestonePOLineItemsRequest : RequestBase
    {
        public int PurchaseOrderID { get; set; }
        public int EngagementID { get; set; }
        public int ClientID { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
    }

    public class EngagementMilestonePOLineItemsResponse : ResponseBase
    {
        private List<MilestoneLineItemField> poLineItemsMilestoneFieldCollection;
        public List<MilestoneLineItemField> POLineItemsMilestoneFieldCollection
        {
            // Creates an empty list on first read, so the getter never yields null.
            get { return poLineItemsMilestoneFieldCollection ?? (poLineItemsMilestoneFieldCollection = new List<MilestoneLineItemField>()); }
            set { poLineItemsMilestoneFieldCollection = value; }
        }
        
        public int RecordCount { get; set; }
    }

    public class POLineItem
    {
        public int EngagementId { get; set; }
        public int ControlModeId { get; set; }
        public int ClientID { get; set; }
        public int PurchaseOrderId { get; set; }
        public int PurchaseOrderLineItemID { get; set; }
        /// <summary>
        /// Amounts are strings, so any parsing or formatting is left to the code that fills or
        /// reads them.
        /// </summary>
        public string POLAmount { get; set; }
        public string POAmountRemaining { get; set; }
        public string POLAmountRemaining { get; set; }
    }

    public class SaveLineItemRequest : RequestBase
    {
        public POLineItem POLineItem { get; set; }
        public string POLTitle { get; set; }
        public string POLDescription { get; set; }
        /// <summary>
        /// POLAmount and POLAmountRemaining appear both here and inside POLineItem; nothing here
        /// keeps the two copies equal.
        /// </summary>
        public string POLAmount { get; set; }
        public string POLAmountReleasedForInvoicing { get; set; }
        public string POLAmountInvoiced { get; set; }
        public string POLAmountRemaining { get; set; }
        public string POLStartDate { get; set; }
        public string POLEstimatedCompletionDate { get; set; }
        public string POLActualCompletionDate { get; set; }
        public string Updated { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Non-nullable IDs, so an unselected track code reads 0 rather than null.
        /// </summary>
        public int TrackCodeId { get; set; }
        public int TaxTrackCodeId { get; set; }
        public List<UserDefinedFields> UserDefinedFields { get; set; }
    }
}
