/*
 * Request carrying one ReqID, a ReqSubIDs list that stays null until set, and a preferred language
 * ID.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class CandidatesCompareRequest : RequestBase
    {
        public int ReqID { get; set; }
        public List<int> ReqSubIDs { get; set; }
        public int UserPreferredLanguageID { get; set; }
    }
}
