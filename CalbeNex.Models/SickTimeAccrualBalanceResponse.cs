/*
 * Requests a resource's sick-time accrual balance for one timesheet, project and end date. The
 * response returns the balance, its display text, field settings, a tracking flag and a
 * negative-balance warning flag.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SickTimeAccrualBalanceRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int ResourceID { get; set; }
        public int TimesheetID { get; set; }
        public int ProjectID { get; set; }
        public DateTime TimesheetEndDate { get; set; }
    }
    public class SickTimeAccrualBalanceResponse : ResponseBase
    {
        public List<FieldsManagement> SickTimeCustomizedFieldsCollection { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        /// <summary>
        /// The numeric balance and its display string are set separately, so one can change without
        /// the other.
        /// </summary>
        public decimal SickTimeAccrualBalance { get; set; }
        public string SickTimeBalanceDisplay { get; set; }
        public bool IsDisplaySickTimeNegativeBalanceWarning { get; set; }
    }
}
