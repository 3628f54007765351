namespace CalbeNex.Models
{
    /// <summary>
    /// A business unit (org level) of the business-unit filter.
    /// </summary>
    public class BusinessUnit
    {
        public int OrgLevelChildID { get; set; }
        public string OrgLevelName { get; set; }
        public string DummyOrgLevelName { get; set; }
    }
}
