/*
 * One integer ID each for the main and alternate phone; both default to 0.
 */
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class PhoneInfoFields
    {
        public int Phone { get; set; }
        public int AltPhone { get; set; }
    }
}
