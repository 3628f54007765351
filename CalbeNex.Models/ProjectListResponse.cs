using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of projects with the total count.
    /// </summary>
    public class ProjectListResponse : ResponseBase
    {
        public List<Project> Projects { get; set; }
        public int RecordCount { get; set; }
    }
}
