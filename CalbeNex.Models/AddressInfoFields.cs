/*
 * Carries one integer ID per address part, matching AddressInfo's primary fields; each stays 0
 * until a caller sets it.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class AddressInfoFields
    {
        public int Address1 { get; set; }
        public int Address2 { get; set; }
        public int Zip { get; set; }
        public int City { get; set; }
        public int Country { get; set; }
        public int State { get; set; }
        public int County { get; set; }
    }
}
