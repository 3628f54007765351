/*
 * Returns the candidate's DI status as a single true or false.
 */
namespace CalbeNex.Models
{
    public class CheckDICandidateStatusResponse:ResponseBase
    {
        public bool CandidateDIStatus { get; set; }
    }
}
