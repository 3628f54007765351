/*
 * Filter, paging and sort criteria for a vendor's misc-document list. Amount and date limits come
 * as nullable Min/Max pairs, so either bound can be left unset, while text fields narrow by
 * document, status, item, project, resource or solution. Offset and PageSize choose the page, and
 * SortColumnName with IsSortInAscendingOrder set the ordering.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterVendorMiscDocumentRequest : RequestBase
    {
        public string MiscDocID { get; set; }

        public string MiscDocStatusID { get; set; }

        public string MiscDocStatusType { get; set; }

        public decimal? MinBillAmount { get; set; }

        public decimal? MaxBillAmount { get; set; }

        public decimal? MinPayAmount { get; set; }

        public decimal? MaxPayAmount { get; set; }

        public string ItemName { get; set; }

        public string ProjName { get; set; }

        public string ProjectVersion { get; set; }

        public string ResourceFirstName { get; set; }

        public string ResourceLastName { get; set; }

        public string Solution { get; set; }

        public DateTime? MinProjStartDate { get; set; }

        public DateTime? MaxProjStartDate { get; set; }

        public DateTime? MinExpirationDt { get; set; }

        public DateTime? MaxExpirationDt { get; set; }

        public DateTime? MinCreateDt { get; set; }

        public DateTime? MaxCreateDt { get; set; }

        /// <summary>
        /// These IDs are plain ints, so an unset one is zero rather than null.
        /// </summary>
        public int ContactID { get; set; }

        public int VendorID { get; set; }

        public int SupplierTypeID { get; set; }

        public int Offset { get; set; }

        public int PageSize { get; set; }

        public string SortColumnName { get; set; }

        public bool IsSortInAscendingOrder { get; set; }
    }
}
