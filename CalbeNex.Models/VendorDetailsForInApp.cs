namespace CalbeNex.Models
{
    /// <summary>
    /// One agreement with its unread message count.
    /// </summary>
    public class VendorDetailsForInApp
    {
        public int VendorID { get; set; }
        public string VendorName { get; set; }
        public int ClientID { get; set; }
        public int UnreadMessageCount { get; set; }
    }
}
