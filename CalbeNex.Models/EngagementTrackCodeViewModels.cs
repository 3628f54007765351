/*
 * Request and response shapes for a filtered, sorted and paged track code list for one engagement.
 * The request carries filter text, effective-date ranges, sort settings, PageSize and Offset. The
 * response returns TrackCodeList rows and a RecordCount that is set apart from the list's length.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetEngagementTrackCodeRequest : RequestBase
    {
        public int EngagementID { get; set; }
        public int ClientID { get; set; }
        public int TrackCodeID { get; set; }
        public string TrackCode { get; set; }
        public string TrackCodeName { get; set; }
        public string Active { get; set; }
        public string Assigned { get; set; }
        /// <summary>
        /// Non-nullable range bounds read DateTime.MinValue when the caller leaves them unset.
        /// </summary>
        public DateTime MinStartEffectiveDt { get; set; }
        public DateTime MaxStartEffectiveDt { get; set; }
        public DateTime MinEndEffectiveDt { get; set; }
        public DateTime MaxEndEffectiveDt { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public string SortColumnName { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
    }

    public class GetEngagementTrackCodeResponse : ResponseBase
    {
        private List<TrackCodeList> trackCodeList;

        public List<TrackCodeList> TrackCodeList
        {
            get
            {
                // Creates and stores an empty list on first read, so the getter never returns
                // null, even after the setter is given null; a fresh response reads Count 0.
                return trackCodeList ?? (trackCodeList = new List<TrackCodeList>());
            }
            set { trackCodeList = value; }
        }
        public int RecordCount { get; set; }
    }

    public class TrackCodeList
    {
        public int TrackCodeID { get; set; }
        public string TrackCode { get; set; }
        public string TrackCodeName { get; set; }
        public string Active { get; set; }
        public string Assigned { get; set; }
        /// <summary>
        /// Dates come back here as strings, unlike the DateTime filters in the request.
        /// </summary>
        public string StartEffectiveDt { get; set; }
        public string EndEffectiveDt { get; set; }
        public string IsActive { get; set; }
    }
}
