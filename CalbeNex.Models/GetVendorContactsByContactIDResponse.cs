/*
 * Response returning a VendorDetails list, which is null until assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetVendorContactsByContactIDResponse : ResponseBase
    {
        public List<VendorDetails> VendorContacts { get; set; }
    }
}
