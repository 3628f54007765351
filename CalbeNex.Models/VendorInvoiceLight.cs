using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// One supplier invoice row of the invoice list.
    /// </summary>
    public class VendorInvoiceLight : ModelBase
    {
        public int InvoiceID { get; set; }
        public string InvoiceNum { get; set; }
        public string FormattedInvoiceNumber { get; set; }
        private string _vendorInvNum;
        /// <summary>
        /// Edited in place by the edit page; notifies so the list row shows the saved number.
        /// </summary>
        public string VendorInvNum { get => _vendorInvNum; set => SetProperty(ref _vendorInvNum, value); }
        public string ClientName { get; set; }
        public string Description { get; set; }
        public string VendorInvoiceAmount { get; set; }
        public string Status { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string DisplayInvoiceDate { get; set; }
        public string DisplayDueDate { get; set; }
        public bool ShowSupplierInvoiceNumbers { get; set; }
        public bool EditVendorInvoiceNumber { get; set; }
        public bool DisplayVendorInvoiceEntry { get; set; }
        public bool DisplayVendorInvoiceLabel { get; set; }
        public bool DisplayVendorInvoiceEditLink { get; set; }
        /// <summary>
        /// Toggled by tapping the row to show or hide its details.
        /// </summary>
        public bool ExpandGrid { get; set; }
    }
}
