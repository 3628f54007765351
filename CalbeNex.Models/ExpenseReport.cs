namespace CalbeNex.Models
{
    public class ExpenseReport
    {
        /// <summary>
        /// One expense report as it appears in a search list, with its project, client, vendor,
        /// submitter and status, plus display-only captions and visibility flags.
        /// </summary>
        public int ResourceID { get; set; }
        public int ProjID { get; set; }
        public int ExpRptID { get; set; }
        public string ProjName { get; set; }
        public string ExpRptDesc { get; set; }
        public string CurrencyCode { get; set; }
        public string ResourceName { get; set; }
        public string EmailAddress { get; set; }
        /// <summary>
        /// SubmitDate, PayAmount and ExpenseDateDisplay are preformatted strings and are not parsed
        /// here.
        /// </summary>
        public string SubmitDate { get; set; }
        public int ExpStatusID { get; set; }
        public string ExpStatus { get; set; }
        public string Note { get; set; }
        public string PayAmount { get; set; }
        public int ClientID { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Nullable like the request's VendorID, so a report with no vendor has null here and
        /// VendorName may be empty.
        /// </summary>
        public int? VendorID { get; set; }
        public string VendorName { get; set; }

        /// <summary>
        /// From here on the fields are ready-made for display: labels, the name to show and whether
        /// the resource and client columns appear.
        /// </summary>
        public bool IsResourceVisible { get; set; }
        public string ResourceNameDisplay { get; set; }
        public string ClientNameLabel { get; set; }
        /// <summary>
        /// The misspelled "Divisiont" names are kept as they stand because callers bind to them by
        /// name.
        /// </summary>
        public string DivisiontCaptionValue { get; set; }
        public string DivisiontNameValue { get; set; }
        public bool IsClientVisible { get; set; }
        public int ApprovalStepID { get; set; }
        public string ExpenseDateDisplay { get; set; }
        public int RequisitionTypeID { get; set; }
    }
}
