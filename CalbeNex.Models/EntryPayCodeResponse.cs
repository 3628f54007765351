/*
 * Defines a request that identifies a timesheet by ID, project, type, ending date and a single
 * day, and a response listing pay code information.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{

    public class EntryPayCodeRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        public int ProjectID { get; set; }

        public System.DateTime TimesheetEndingDate { get; set; }
        public int TimesheetTypeID { get; set; }
        /// <summary>
        /// A separate day from TimesheetEndingDate, so the request can point at one day inside the
        /// period.
        /// </summary>
        public System.DateTime TheDate { get; set; }
    }
    public class EntryPayCodeRepsonse : ResponseBase
    {
        public EntryPayCodeRepsonse()
        {
            // Starts empty, so an empty result is a list with no entries rather than null, unless
            // the setter assigns null.
            _payCodeInfoList = new List<PayCodeInfo>();
        }
        List<PayCodeInfo> _payCodeInfoList;
        public List<PayCodeInfo> PayCodeInfoList
        {
            get
            {
                return _payCodeInfoList;
            }

            set
            {
                _payCodeInfoList = value;
            }
        }
    }
}
