/*
 * One service invoice activity row, with display fields wrapped in CustomizedField alongside raw
 * IDs, status, currency and visibility flags.
 */
namespace CalbeNex.Models
{
    public class ServiceInvoiceActivityRes
    {
        public CustomizedField ServiceInvoiceID { set; get; }


        public CustomizedField ServiceProviderInvNum { get; set; }


        public int EngagementID { set; get; }


        public CustomizedField PurchaseOrderID { set; get; }

        public CustomizedField POID { set; get; }

        public CustomizedField POTitle { set; get; }

        public CustomizedField PODescription { set; get; }

        /// <summary>
        /// TotalAmount is a CustomizedField, while TotalAmountFilter below holds a plain decimal,
        /// and nothing here keeps the two consistent.
        /// </summary>
        public CustomizedField TotalAmount { set; get; }

        public CustomizedField ApprovedAmount { set; get; }

        public string CurrencyCode { set; get; }

        public int ServiceInvoiceStatusID { set; get; }

        public CustomizedField ServiceInvoiceStatusName { set; get; }

        public int LineItemVeto { set; get; }

        public int ClientID { set; get; }

        public int OrgLevelID { set; get; }

        /// <summary>
        /// This flag is a string, not a bool, so any comparison must match the stored text exactly.
        /// </summary>
        public string IsFinalInvoice { set; get; }

        /// <summary>
        /// The flags for showing edit, delete and detail actions default to false when unset.
        /// </summary>
        public bool IsEditVisible { set; get; }
        public bool IsDeleteVisible { set; get; }
        public int Adjustments { get; set; }
        public decimal TotalAmountFilter { get; set; }
        public string DivisionName { get; set; }
        public string EngagementName { get; set; }

        public bool IsDetailVisibility { get; set; }

    }

}
