using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// TrackCodesRequest
    /// </summary>
    public class ProjectTrackCodesRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets datas for projectID
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets timesheetEndingDate
        /// </summary>
        public DateTime? TimesheetEndingDate { get; set; }

        /// <summary>
        /// Gets/sets offset
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Gets/sets page size
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Gets/sets IsProjectTrackCodes
        /// </summary>
        public bool IsProjectTrackCodes { get; set; }

        /// <summary>
        /// Gets/sets IsActiveProjectTrackCodes
        /// </summary>
        public bool? IsActiveProjectTrackCodes { get; set; }

        /// <summary>
        /// Gets/sets timesheetID
        /// </summary>
        public int? TimesheetID { get; set; }

        /// <summary>
        /// Gets/sets TimesheetTypeID
        /// </summary>
        public int TimesheetTypeID { get; set; }
    }

    /// <summary>
    /// TrackCodesResponse
    /// </summary>
    public class ProjectTrackCodesResponse : ResponseBase
    {
        /// <summary>
        /// Gets/sets datas for ProjectTrackCodes
        /// </summary>
        public ProjectTrackCodesResponse()
        {
            // Starts empty so a project with no track codes still gives a list to iterate.
            projectTrackCodes = new List<ProjectTrackCode>();
        }

        #region properties
        /// <summary>
        /// Gets/sets datas for projectTrackCodes
        /// </summary>
        private List<ProjectTrackCode> projectTrackCodes;
        /// <summary>
        /// Gets/sets datas for projectTrackCodes
        /// </summary>
        public List<ProjectTrackCode> ProjectTrackCodes
        {
            // RecordCount is separate from this list, so it can report the full total while only
            // one page of codes is loaded.
            get { return projectTrackCodes; }
            set { projectTrackCodes = value; }
        }

        /// <summary>
        /// Gets/sets recordCount
        /// </summary>
        public int RecordCount { get; set; }

        #endregion
    }
}
