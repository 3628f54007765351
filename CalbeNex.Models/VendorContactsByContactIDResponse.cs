/*
 * Requests vendor contacts by contact ID and object ID. The response list has no initializer.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class VendorContactsByContactIDRequest : RequestBase
    {
        public int ContactID { get; set; }
        public int ObjectID { get; set; }
    }
    public class VendorContactsByContactIDResponse : ResponseBase
    {
        public List<VendorDetails> VendorContacts { get; set; }
    }
}
