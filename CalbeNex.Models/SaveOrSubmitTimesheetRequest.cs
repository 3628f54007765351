/*
 * Carries one timesheet's header, custom fields and entries for a save or submit call, with flags
 * such as IsOTConfirmed sent along with the request.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Saves or submits a timesheet with its entries; ActionTypeID tells which.
    /// </summary>
    public class SaveOrSubmitTimesheetRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        /// <summary>
        /// A number that tells a save from a submit; how the numbers map to actions is defined
        /// outside this class.
        /// </summary>
        public int ActionTypeID { get; set; }
        public int ProjectID { get; set; }
        public int ResourceID { get; set; }
        public int ContactId { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Notes { get; set; }
        public int PrimaryApprovalManagerID { get; set; }
        public bool IsEditRequest { get; set; }
        public bool IsOTConfirmed { get; set; }
        public bool IsSickAllow { get; set; }
        public bool IsDisplaySickTimeNegativeBalanceWarning { get; set; }
        public List<UserDefinedFields> TimesheetCustomFields { get; set; }
        /// <summary>
        /// Null unless set, and sent unchanged whether it is null or an empty list.
        /// </summary>
        public List<TimesheetEntry> TimesheetEntries { get; set; }
    }
}
