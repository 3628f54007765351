/*
 * Returns a page of candidates in a list that starts empty, along with a separately set total
 * record count.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class FilterAllCandidatesResponse : ResponseBase
    {
        public List<SubmitCandidateResponse> Candidates { get { return candidates; } set { candidates = value; } }
        List<SubmitCandidateResponse> candidates = new List<SubmitCandidateResponse>();
        public int RecordCount { get; set; }
    }
}
