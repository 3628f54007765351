/*
 * Returns candidate statuses as ID and name pairs. The list has no initializer, so it stays null
 * until assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetCandidateStatusesToFilterResposne : ResponseBase
    {
        public List<CandidateStatus> CandidateStatuses { get; set; }
    }
    public class CandidateStatus
    {
        public int StatusID { get; set; }
        public string StatusName { get; set; }
    }
}
