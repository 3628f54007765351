/*
 * Describes one page of a search for candidates matching a requisition. Paging, sorting and job
 * category go together with filters on name, submit and offer counts, status, pay and
 * availability.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterMatchingCandidatesRequest : RequestBase
    {
        public int MasterSupplierID { get; set; }
        public int JobCategoryID { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public int RequisitionID { get; set; }
        public int ClientID { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public string CandidateName { get; set; }
        /// <summary>
        /// Text here, while MatchingCandidate holds the same counts as ints.
        /// </summary>
        public string ActiveSubmits { get; set; }
        public string AcceptedOffers { get; set; }
        public int? StatusID { get; set; }
        /// <summary>
        /// A single non-nullable date used with the IsAfterDateAvailable flag, unlike the nullable
        /// min and max bounds below.
        /// </summary>
        public DateTime RequisitionDateAvailable { get; set; }
        public bool IsAfterDateAvailable { get; set; }
        public string DesiredPay { get; set; }
        public DateTime? MinRequisitionDateAvailable { get; set; }
        public DateTime? MaxRequisitionDateAvailable { get; set; }
    }
}
