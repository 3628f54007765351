/*
 * One time-zone choice, given as an ID and a display name.
 */
namespace CalbeNex.Models
{

    public class PreferredTimeZone
    {
        public int TimeZoneID { get; set; }
        public string TimeZoneName { get; set; }

    }
}
