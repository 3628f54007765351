/*
 * Carries one timesheet's approve-or-decline choice together with its note, rejection reason and
 * sick-time details. ApproveOrDeclineTimesheetRequest gathers these entries in its TimeSheetList.
 */
using CalbeNex.Common.Enums;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ApproveDeclineTimeSheetDetail
    {
        public int TimeSheetID { get; set; }
        public string TimesheetName { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }
        public string Note { get; set; }
        public int RejectionReasonID { get; set; }
        public List<FieldsManagement> SickTimeCustomizedFieldsCollection { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        /// <summary>
        /// The balance is held as text rather than a number, so any formatting is applied before it
        /// is stored here.
        /// </summary>
        public string SicktimebalanceValue { get; set; }
        public string ResourceName { get; set; }
    }
}
