/*
 * Asks for a division's enrollment list, optionally only those with pending documents.
 */
using System.Net.Http;


namespace CalbeNex.Models
{
    public class GetEnrollmentListByDivisionRequest : EnrollmentBase
    {
        public GetEnrollmentListByDivisionRequest()
        {
            
        }

        /// <summary>
        /// Defaults to false, which does not narrow the list to pending documents.
        /// </summary>
        public bool IsPendingDocuments { get; set; }
    }
}
