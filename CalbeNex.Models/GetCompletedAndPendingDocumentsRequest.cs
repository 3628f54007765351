/*
 * Request carrying one enrollment ID beyond the RequestBase members.
 */
namespace CalbeNex.Models
{
    public class GetCompletedAndPendingDocumentsRequest : RequestBase
    {
        public int EnrollmentID { get; set; }
    }
}
