namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the projects of a resource in a division.
    /// </summary>
    public class ProjectListRequest : RequestBase
    {
        public int DivisionID { get; set; }
        public int ResourceID { get; set; }
        public int? VendorID { get; set; }
    }
}
