/*
 * Details of one service invoice line item: engagement and order context as strings, item fields
 * as CustomizedField values, and nullable track code IDs. TaxAmount, TotalAmount and
 * PreTaxSubtotal create an empty CustomizedField on first read, so they are never null. Every
 * other CustomizedField property stays null until set.
 */
namespace CalbeNex.Models
{
    public class ServiceInvoiceLineItemDetailsResponse : ResponseBase
    {
        private CustomizedField _taxAmount;
        private CustomizedField _totalAmount;
        private CustomizedField _preTaxSubtotal;
        public string EngagementName { set; get; }

        public string ServiceProviderName { set; get; }

        public int EngagementID { set; get; }

        public string EngagementEndDate { set; get; }

        public string POAmount { set; get; }

        public string PurchaseOrderName { set; get; }

        public CustomizedField POLineItemTitle { set; get; }

        public CustomizedField Description { set; get; }

        public CustomizedField TrackCode { set; get; }

        public CustomizedField LineItemAmount { set; get; }

        public CustomizedField TaxAmount
        {
            get
            {
                // Reading TaxAmount on a fresh response creates and stores a new CustomizedField,
                // and later reads return that same instance.
                return _taxAmount ?? (_taxAmount = new CustomizedField());
            }
            set
            {
                // Assigning null is accepted, and the next read replaces it with a new empty
                // field.
                _taxAmount = value;
            }
        }

        public CustomizedField TotalAmount
        {
            get
            {
                return _totalAmount ?? (_totalAmount = new CustomizedField());
            }
            set
            {
                _totalAmount = value;
            }
        }

        public CustomizedField PostalCode { set; get; }

        public CustomizedField Rate { set; get; }

        public CustomizedField Units { set; get; }

        public CustomizedField TaxPercent { set; get; }

        public CustomizedField UnitsOfMeasure { set; get; }

        public CustomizedField PreTaxSubtotal
        {
            get
            {
                return _preTaxSubtotal ?? (_preTaxSubtotal = new CustomizedField());
            }
            set
            {
                _preTaxSubtotal = value;
            }
        }

        public CustomizedField RateCardID { set; get; }

        public string SubmittedDate { set; get; }

        public CustomizedField ServiceInvoiceNumber { set; get; }

        /// <summary>
        /// Both track code IDs are nullable, so an absent code is null rather than 0.
        /// </summary>
        public int? TrackCodeID { set; get; }

        public int? TaxTrackCodeID { set; get; }

        public CustomizedField CategoryDescription { set; get; }

        /// <summary>
        /// This is a plain int, unlike the CustomizedField members around it.
        /// </summary>
        public int PurchaseOrderLineItemID { set; get; }

        public CustomizedField Worker { set; get; }

        public CustomizedField ServiceCategory { set; get; }
    }
}
