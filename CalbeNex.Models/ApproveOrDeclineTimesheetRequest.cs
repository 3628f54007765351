/*
 * Bundles a batch of per-timesheet decisions with one action type ID and one contact ID. The list
 * starts empty in the constructor and can be replaced through its setter.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class ApproveOrDeclineTimesheetRequest : RequestBase
    {
        public ApproveOrDeclineTimesheetRequest()
        {
            _timeSheetList = new List<ApproveDeclineTimeSheetDetail>();
        }
        private List<ApproveDeclineTimeSheetDetail> _timeSheetList;
        public List<ApproveDeclineTimeSheetDetail> TimeSheetList
        {
            get
            {
                return _timeSheetList;
            }
            set
            {
                _timeSheetList = value;
            }
        }

        /// <summary>
        /// Held apart from each detail's own SelectedActionType, and nothing here keeps the two
        /// consistent.
        /// </summary>
        public int ActionTypeID { get; set; }
        public int ContactID { get; set; }
    }
}
