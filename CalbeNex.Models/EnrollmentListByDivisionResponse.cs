/*
 * Returns a division's enrollments as a list of light records, with one enrollment's ID, status
 * and project status, a redirect URL and a flag for showing the project label.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace CalbeNex.Models
{
    public class EnrollmentListByDivisionResponse : ResponseBase
    {
        /// <summary>
        /// EnrollmentList is not created here, so it stays null until a caller assigns it.
        /// </summary>
        public EnrollmentListByDivisionResponse()
        {

        }

        /// <summary>
        /// These top-level IDs and statuses describe one enrollment and sit beside the list;
        /// nothing here ties them to any entry in EnrollmentList.
        /// </summary>
        public int EnrollmentID { get; set; }
        public List<EnrollmentLight> EnrollmentList { get; set; }
        public bool DisplayProjectLabel { get; set; }
        public string RedirectUrl { get; set; }
        public string EnrollmentStatus { get; set; }
        public int ProjStatusID { get; set; }
        public int EnrollmentStatusID { get; set; }
    }
    /// <summary>
    /// One list entry: enough about an enrollment, its client, project and classes to show and pick
    /// it without loading the full enrollment.
    /// </summary>
    public class EnrollmentLight
    {
        public int EnrollmentID { get; set; }
        public string Name { get; set; }
        public string ProjectVersion { get; set; }
        public int ClientID { get; set; }
        public string ClientName { get; set; }
        public bool IsClientActive { get; set; }
        public string ProjectStatusDesc { get; set; }
        public int EnrollmentStatusID { get; set; }
        public int ProjStatusID { get; set; }
        public int RootProjectID { get; set; }
        public int ProjID { get; set; }
        public string EnrollmentStatusDescription { get; set; }
        public int EmpClassID { get; set; }
        public int VendorID { get; set; }
        public int BenefitClassID { get; set; }
        /// <summary>
        /// Non-nullable DateTime fields default to DateTime.MinValue when no value is set, not to
        /// null.
        /// </summary>
        public DateTime ProjStartDate { get; set; }
        public DateTime ExpirationDt { get; set; }
        /// <summary>
        /// A plain int, so it reads zero when no count is supplied.
        /// </summary>
        public int PendingDocumentCount { get; set; }
        
        
        
    }
   
}
