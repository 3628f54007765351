/*
 * Request whose only added member is the IsCandidateApproval flag, beyond RequestBase.
 */
namespace CalbeNex.Models
{
    public class RequisitionSubmittalColumnsToSortRequest : RequestBase
    {
        public bool IsCandidateApproval { get; set; }
    }
}
