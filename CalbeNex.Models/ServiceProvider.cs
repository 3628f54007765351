namespace CalbeNex.Models
{
    /// <summary>
    /// The service provider chosen on a SOW requisition.
    /// </summary>
    public class ServiceProvider
    {
        public string AgreementID { get; set; }
        public string PrimaryContact { get; set; }
        public string EmailAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string StatusName { get; set; }
    }
}
