/*
 * Request for a paged, filtered and sorted list of requisitions for one client and contact. Offset
 * and PageSize select the page. SortColumnName and IsSortInAscendingOrder set the order. The other
 * properties are filter values, and several of them, ReqID and RequisitionTypeID among them, carry
 * numbers as strings.
 */
using System;

namespace CalbeNex.Models
{
    public class ManageSubmissionRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public bool IsCandidateApproval { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }

        //filters
        public string ReqID { get; set; }
        public string ReqName { get; set; }
        /// <summary>
        /// The four date bounds and SubmitDate are non-nullable DateTime values, so any bound left
        /// unset holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime MaxStartDate { get; set; }
        public DateTime MinStartDate { get; set; }
        public DateTime MaxEndDate { get; set; }
        public DateTime MinEndDate { get; set; }
        public DateTime SubmitDate { get; set; }
        public bool IsAfterSubmitDate { get; set; }
        public string HiringManager { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public int PreferredLanguageID { get; set; }

     

        public string MaxBillRate { get; set; }
        public string EstimatedSpend { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// Submits is a string here, while each returned row carries Submits as an int.
        /// </summary>
        public string Submits { get; set; }
        public int Status { get; set; }
        public bool IsFilterByClientID { get; set; }
        public bool IsLessThanSubmits { get; set; }
        public bool IsGreaterThanSubmits { get; set; }
        public bool IsFromManageSubmission { get; set; }
        public string RequisitionTypeID { get; set; }
        public int OrgLevelID { get; set; }
    }
}
