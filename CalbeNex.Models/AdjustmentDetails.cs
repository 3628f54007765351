/*
 * Holds one detail line of an adjustment as returned in AdjustmentDetailsResponse; amounts, rates,
 * units and quantity all travel as strings, so nothing here parses or checks them.
 */
namespace CalbeNex.Models
{
	public class AdjustmentDetails
    {
        public string ExpenseItem { get; set; }
        public string PayCode { get; set; }
        public string Units { get; set; }
        public string PayUnit { get; set; }
        public string SupplierAmount { get; set; }
        public string CustomerAmount { get; set; }
        /// <summary>
        /// ServiceInvoiceTypeID and TrackCodeID are nullable, each paired with a description string
        /// that is set on its own.
        /// </summary>
        public int? ServiceInvoiceTypeID { get; set; }
        public string ServiceInvoiceTypeDesc { get; set; }
        public string POLTitle { get; set; }
        public int? TrackCodeID { get; set; }
        public string TrackCodeDesc { get; set; }
        public string PayRate { get; set; }
        public string PayAmount { get; set; }
        public string Quantity { get; set; }
        public string TaxAmount { get; set; }
        public string Description { get; set; }
        public string BusinessUnit { get; set; }
        public string LeftHeaderDesc { get; set; }
        public string LeftHeaderDescCaption { get; set; }
        public string RightHeaderDesc { get; set; }
        public string RightHeaderDescCaption { get; set; }
        public string DisplayUnits { get; set; }
        /// <summary>
        /// IsRightDescVisible is a separate flag; RightHeaderDesc may hold text whether or not it
        /// is set.
        /// </summary>
        public bool IsRightDescVisible { get; set; }
    }
}
