namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the resources of a division, optionally of one vendor.
    /// </summary>
    public class ResourceListRequest : RequestBase
    {
        public int DivisionID { get; set; }
        public int ContactId { get; set; }
        public int VendorId { get; set; }
    }
}
