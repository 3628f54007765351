/*
 * Response returning a page of requisition rows in requisitionsInfo, null until assigned, a
 * separate RecordCount, and three FilterWELNEVIKField values.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ManageSubmissionResponse : ResponseBase
    {
        public List<ManageSubmissionRequisitionsInfo> requisitionsInfo { get; set; }
        public FilterWELNEVIKField ReqName { get; set; }
        public FilterWELNEVIKField ReqStartDate { get; set; }
        public FilterWELNEVIKField BusinessUnit { get; set; }
        public int RecordCount { get; set; }

    }
}
