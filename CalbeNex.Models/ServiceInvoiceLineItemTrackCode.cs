using System;
using System.Collections.Generic;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the track code and tax track code options for one invoice line item. The int ids
    /// default to 0 when not set.
    /// </summary>
    public class GetServiceInvoiceLineItemTrackCodesRequest : RequestBase
    {
        /// <summary>
        /// Gets and sets service invoice detail ID
        /// </summary>
        public int ServiceInvoiceDetailID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets track code ID
        /// </summary>
        public int TrackCodeID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and Sets Tax track code ID
        /// </summary>
        public int TaxTrackCodeID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets Purchase order line item ID
        /// </summary>
        public int PurchaseOrderLineItemID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets track code action
        /// </summary>
        public int TrackCodeAction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the Engagement ID
        /// </summary>
        public int EngagementID
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Both option lists start empty. The visible and required flags default to false, and the ids
    /// to 0, until the response sets them.
    /// </summary>
    public class GetServiceInvoiceLineItemTrackCodesResponse : ResponseBase
    {
        private List<DropDownOptionItem> engagementTaxTrackCode;
        private List<DropDownOptionItem> engagementTrackCode;

        public GetServiceInvoiceLineItemTrackCodesResponse()
        {
            engagementTaxTrackCode = new List<DropDownOptionItem>();
            engagementTrackCode = new List<DropDownOptionItem>();
        }

        public List<DropDownOptionItem> EngagementTaxTrackCode
        {
            get { return engagementTaxTrackCode; }
            set { engagementTaxTrackCode = value; }
        }

        public List<DropDownOptionItem> EngagementTrackCode
        {
            get { return engagementTrackCode; }
            set { engagementTrackCode = value; }
        }

        /// <summary>
        /// Whether the track code picker is shown.
        /// </summary>
        public bool TrackCodeVisible { get; set; }

        public bool TaxTrackCodeVisible { get; set; }

        public bool SaveButtonVisible { get; set; }

        /// <summary>
        /// Echoes the purchase order line item and the currently selected track code ids for this
        /// line.
        /// </summary>
        public int PurchaseOrderLineItemID { get; set; }

        public int EngagementTrackCodeID { get; set; }

        public int EngagementTaxTrackCodeID { get; set; }

        /// <summary>
        /// Whether a track code must be chosen before saving.
        /// </summary>
        public bool IsTrackCodeRequired { get; set; }

        public bool IsTaxTrackCodeRequired { get; set; }
    }

    /// <summary>
    /// One invoice line. The CustomizedField members are display fields, and the nullable decimals
    /// hold the raw amounts in CurrencyCode. A null TrackCodeID or TaxTrackCodeID means no code is
    /// assigned.
    /// </summary>
    public class LineItem
    {
        /// <summary>
        /// Gets and sets POL Title
        /// </summary>
        public CustomizedField POLTitle { get; set; }

        /// <summary>
        /// Gets and sets description
        /// </summary>
        public CustomizedField Description { get; set; }

        /// <summary>
        /// Gets and sets track code
        /// </summary>
        public CustomizedField TrackCode { get; set; }

        /// <summary>
        /// Gets and sets line item amount
        /// </summary>
        public CustomizedField LineItemAmount { get; set; }

        /// <summary>
        /// Gets and sets tax amount
        /// </summary>
        public CustomizedField TaxAmount { get; set; }

        /// <summary>
        /// Gets and sets total amount
        /// </summary>
        public CustomizedField TotalAmount { get; set; }

        /// <summary>
        /// Gets and sets category description
        /// </summary>
        public CustomizedField CategoryDescription { get; set; }

        /// <summary>
        /// Gets and sets service invoice detail ID
        /// </summary>
        public int ServiceInvoiceDetailID { get; set; }

        /// <summary>
        /// Gets and sets TaxTrackCodeID
        /// </summary>
        public int? TaxTrackCodeID { get; set; }

        /// <summary>
        /// Gets and sets TrackCodeID
        /// </summary>
        public int? TrackCodeID { get; set; }

        /// <summary>
        /// Gets and sets ServiceInvoiceTypeID
        /// </summary>
        public int ServiceInvoiceTypeID { get; set; }

        /// <summary>
        /// Gets and sets Purchase order line item ID
        /// </summary>
        public int PurchaseOrderLineItemID { get; set; }

        /// <summary>
        /// Gets and Sets the Line Item Type Name
        /// </summary>
        public string LineItemTypeName { get; set; }

        /// <summary>
        /// Gets and  Sets the Item Amount
        /// </summary>
        public decimal? ItemAmount { get; set; }

        /// <summary>
        /// Gets and Sets the Item Tax 
        /// </summary>
        public decimal? ItemTax { get; set; }

        /// <summary>
        /// Gets and Sets the Item total amount
        /// </summary>
        public decimal? ItemTotalAmount { get; set; }
        
        /// <summary>
        /// Gets and Sets the currency code
        /// </summary>
        public string CurrencyCode { get; set; }
    }
}
