/*
 * Response returning the six parts of a work location address, each a CustomizedField. No
 * constructor sets them, so all are null until assigned.
 */
namespace CalbeNex.Models
{
    public class SOWWorkLocationResponse : ResponseBase
    {
        public CustomizedField AddressLine1 { get; set; }
        public CustomizedField AddressLine2 { get; set; }
        public CustomizedField City { get; set; }
        public CustomizedField Country { get; set; }
        public CustomizedField State { get; set; }
        public CustomizedField PostalCode { get; set; }
    }
}
