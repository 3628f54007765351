namespace CalbeNex.Models
{
    /// <summary>
    /// A project a timesheet or expense is entered against.
    /// </summary>
    public class Project
    {
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
    }
}
