/*
 * Asks for a candidate's DI status, picked out by the ReqSubId value.
 */
namespace CalbeNex.Models
{
    public class CheckDICandidateStatusRequest:RequestBase
    {
        public int ReqSubId { get; set; }
    }
}
