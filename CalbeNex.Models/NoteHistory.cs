using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// One note entry as shown in the history list.
    /// </summary>
    public class NoteHistory
    {
        public string Note { get; set; }

        public CustomizedField NoteType { get; set; }

        public string Emails { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// created by user TypeID. It will be used to display resource names.
        /// </summary>
        public int CreatedByUserTypeID { get; set; }

        /// <summary>
        /// CreatedOn arrives as a string and is not parsed here.
        /// </summary>
        public string CreatedOn { get; set; }

        public string ObjectStatus { get; set; }

        public int NotesID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Service Level Agreement].
        /// </summary> 
        public bool ServiceLevelAgreement { get; set; }

        /// <summary>
        /// Gets or sets the Performance Date.
        /// </summary>
        public DateTime? PerformanceDate { get; set; }

        /// <summary>
        /// Gets or sets the Performance Date Server Time.
        /// </summary>
        public DateTime? PerformanceDateServerTime { get; set; }

        /// <summary>
        /// Nullable time zone that goes with the performance dates.
        /// </summary>
        public int? TimeZoneId { get; set; }

        public List<NoteEmailTo> NoteEmailToList { get; set; }

        /// <summary>
        /// Each group pairs a name with a number.
        /// </summary>
        public List<Tuple<string, int>> ShareWithGroups { get; set; }
        /// <summary>
        /// Each group pairs a name with its recipients.
        /// </summary>
        public List<Tuple<string, List<NoteEmailTo>>> EmailToGroups { get; set; }

        public int NumberOfShareWithUsers { get; set; }

        public int NumberOfEmailToUsers { get ; set ; }

        public string SentToTitle { get; set; }

        /// <summary>
        /// Group name paired with the total count for that group.
        /// </summary>
        public List<Tuple<string, int>> ShareWithGroupsWithTotalCount { get; set; }
    }
}
