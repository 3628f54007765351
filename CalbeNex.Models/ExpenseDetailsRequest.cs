/*
 * Asks for one expense report's details by report, client, contact and resource IDs, with flags
 * for the sort order of the items.
 */
namespace CalbeNex.Models
{
    public class ExpenseDetailsRequest : RequestBase
    {
        public int ExpenseReportID { get; set; }
        public int ClientID { get; set; }
        /// <summary>
        /// Nullable, so the request can be sent without any vendor.
        /// </summary>
        public int? VendorID { get; set; }
        /// <summary>
        /// Three separate flags; nothing in this class stops more than one of them being true at
        /// once.
        /// </summary>
        public bool SortByDate { get; set; }
        public bool SortByCategory { get; set; }
        public bool SortByTrackCode { get; set; }
        public int ContactID { get; set; }
        public int ResourceID { get; set; }
    }
}
