using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// FilterProjectsRequest
    /// </summary>
    public class FilterProjectsRequest : RequestBase
    {
        /// <summary>
        /// Seeds the status filter with an empty list so code that adds statuses can call Add
        /// without creating the list first.
        /// </summary>
        public FilterProjectsRequest()
        {
            // An empty list sends no status IDs, while a null assigned through the setter removes
            // the list from the request altogether.
            statuses = new List<Statuses>();
        }

        /// <summary>
        /// Gets/sets MaxStartDate for Request
        /// </summary>
        public System.DateTime? MaxStartDate { get; set; }

        /// <summary>
        /// Gets/sets MinStartDate
        /// </summary>
        public System.DateTime? MinStartDate { get; set; }

        /// <summary>
        /// Gets/sets MaxEndDate
        /// </summary>
        public System.DateTime? MaxEndDate { get; set; }

        /// <summary>
        /// Gets/sets MinEndDate
        /// </summary>
        public System.DateTime? MinEndDate { get; set; }

        /// <summary>
        /// Gets/sets ProjectVersion
        /// </summary>
        public string ProjectVersion { get; set; }

        /// <summary>
        /// Getsset ProjectName
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets/sets ResourceFirst
        /// </summary>
        public string ResourceFirst { get; set; }

        /// <summary>
        /// Gets/sets ResourceLast
        /// </summary>
        public string ResourceLast { get; set; }
        /// <summary>
        /// Gets/sets EstimatedSpend
        /// </summary>
        public string EstimatedSpend { get; set; }

        /// <summary>
        /// Getesset PayRate
        /// </summary>
        public string PayRate { get; set; }

        /// <summary>
        /// Gets/sets AmmendmentType
        /// </summary>
        public string AmmendmentType { get; set; }

        /// <summary>
        /// Getsset Offset
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Gets/sets PageSize
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// Gets/sets Sort the Project in Ascending Order
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }

        /// <summary>
        /// Gets/sets SortColumnName based on which the Project is Sorted
        /// </summary>
        public string SortColumnName { get; set; }

        /// <summary>
        /// Gets/sets Statuses
        /// </summary>
        private List<Statuses> statuses;
        /// <summary>
        /// Each entry carries only a StatusID, and the caller fills it from the choices in
        /// ProjectStatusesToFilterResponse.
        /// </summary>
        public List<Statuses> Statuses
        {
            get { return statuses; }
            set { statuses = value; }
        }
        /// <summary>
        /// Gets/sets ClientID
        /// </summary>
        public int ClientID { get; set; }
    }

    /// <summary>
    /// Statuses
    /// </summary>   
    public class Statuses
    {
        /// <summary>     
        /// Gets/sets StatusID 
        /// </summary>   
        public int StatusID { get; set; }
    }




    /// <summary>
    /// ProjectsResponse
    /// </summary>
    public class ProjectsResponse : ResponseBase
    {
        /// <summary>
        /// The project list starts empty so a page with no matches can still be bound and
        /// enumerated.
        /// </summary>
        public ProjectsResponse()
        {
            // RecordCount is set apart from this list, so for paged results it can exceed
            // Projects.Count.
            projects = new List<ProjectCustomizedInfo>();
        }

        /// <summary>
        /// Gets/sets Projects
        /// </summary>
        private List<ProjectCustomizedInfo> projects;
        public List<ProjectCustomizedInfo> Projects
        {
            get { return projects; }
            set { projects = value; }
        }

        /// <summary>
        /// Gets/sets RecordCount
        /// </summary>
        public int RecordCount { get; set; }
    }
}
