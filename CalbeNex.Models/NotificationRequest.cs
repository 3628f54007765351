/*
 * Identifies the contact, resource, vendor and supplier type for a notification request, with an
 * optional object ID.
 */
namespace CalbeNex.Models
{
    public class NotificationRequest : RequestBase
    {        
        public int ContactId { get; set; }

        public int ResourceId { get; set; }

        public int VendorId { get; set; }

        public int SupplierTypeID { get; set; }

        public int? ObjectId { get; set; }
    }
}
