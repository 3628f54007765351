/*
 * Response holding a list of ProjectStatus entries, each pairing an integer StatusID with a
 * StatusName string. The list is created empty in the constructor and is reached through a
 * property backed by a private field.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{

    /// <summary>
    /// ProjectStatusesToFilterResponse
    /// </summary>
    public class ProjectStatusesToFilterResponse : ResponseBase
    {
        public ProjectStatusesToFilterResponse()
        {
            projectStatuses = new List<ProjectStatus>();
        }

        /// <summary>
        /// Gets/sets ProjectStatuses
        /// </summary>
        private List<ProjectStatus> projectStatuses;
        public List<ProjectStatus> ProjectStatuses
        {
            get { return projectStatuses; }
            // The setter stores the given list reference without copying its entries, so later
            // changes to that list show through this property.
            set { projectStatuses = value; }
        }
    }

    /// <summary>
    /// ProjectStatus
    /// </summary> 
    public class ProjectStatus
    {
        /// <summary>        
        /// Gets/sets StatusID 
        /// </summary>   
        public int StatusID { get; set; }

        /// <summary>        
        /// Gets/sets StatusName 
        /// </summary>
        public string StatusName { get; set; }
    }
}
