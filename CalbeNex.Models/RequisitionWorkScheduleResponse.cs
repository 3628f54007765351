namespace CalbeNex.Models
{
    /// <summary>
    /// Work schedule section: daily and weekly hours, start and end times, travel, remote work and
    /// a flag for each weekday.
    /// </summary>
    public class RequisitionWorkScheduleResponse : ResponseBase
    {


        /// <summary>
        /// Gets or sets the req work HRS per day.
        /// </summary>
        /// <value>The req work HRS per day.</value>
        public CustomizedField ReqWorkHrsPerDay { get; set; }

        /// <summary>
        /// Gets or sets the req work HRS per week.
        /// </summary>
        /// <value>The req work HRS per week.</value>
        public CustomizedField ReqWorkHrsPerWeek { get; set; }

        /// <summary>
        /// Gets or sets the req type identifier.
        /// </summary>
        /// <value>The req type identifier.</value>
        public CustomizedField ReqTypeID { get; set; }

        /// <summary>
        /// Gets or sets the req work start time.
        /// </summary>
        /// <value>The req work start time.</value>
        public CustomizedField ReqWorkStartTime { get; set; }

        /// <summary>
        /// Gets or sets the req work end time.
        /// </summary>
        /// <value>The req work end time.</value>
        public CustomizedField ReqWorkEndTime { get; set; }

        /// <summary>
        /// Gets or sets the req travel reqd.
        /// </summary>
        /// <value>The req travel reqd.</value>
        public CustomizedField ReqTravelReqd { get; set; }

        /// <summary>
        /// Gets or sets the req travel percent.
        /// </summary>
        /// <value>The req travel percent.</value>
        public CustomizedField ReqTravelPercent { get; set; }

        /// <summary>
        /// Gets or sets the req allowed to work remotely.
        /// </summary>
        /// <value>The req allowed to work remotely.</value>
        public CustomizedField ReqAllowedToWorkRemotely { get; set; }

        /// <summary>
        /// Gets or sets the req work mon.
        /// </summary>
        /// <value>The req work mon.</value>
        public CustomizedField ReqWorkMon { get; set; }

        /// <summary>
        /// Gets or sets the req work tue.
        /// </summary>
        /// <value>The req work tue.</value>
        public CustomizedField ReqWorkTue { get; set; }

        /// <summary>
        /// Gets or sets the req work wed.
        /// </summary>
        /// <value>The req work wed.</value>
        public CustomizedField ReqWorkWed { get; set; }

        /// <summary>
        /// Gets or sets the req work thu.
        /// </summary>
        /// <value>The req work thu.</value>
        public CustomizedField ReqWorkThu { get; set; }

        /// <summary>
        /// Gets or sets the req work fri.
        /// </summary>
        /// <value>The req work fri.</value>
        public CustomizedField ReqWorkFri { get; set; }

        /// <summary>
        /// Gets or sets the req work sat.
        /// </summary>
        /// <value>The req work sat.</value>
        public CustomizedField ReqWorkSat { get; set; }

        /// <summary>
        /// Gets or sets the req work sun.
        /// </summary>
        /// <value>The req work sun.</value>
        public CustomizedField ReqWorkSun { get; set; }
    }
}
