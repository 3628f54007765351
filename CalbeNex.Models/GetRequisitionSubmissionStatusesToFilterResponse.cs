/*
 * Response returning a list of RequisitionStatus ID-and-name pairs, which is null until assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetRequisitionSubmissionStatusesToFilterResponse : ResponseBase
    {
        public List<RequisitionStatus> ReqSubmissionStatuses { get; set; }
    }
}
