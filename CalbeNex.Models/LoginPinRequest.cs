/*
 * Request derived from RequestBase carrying a PIN together with the device's footprint, token, ID
 * and build version.
 */
namespace CalbeNex.Models
{
    public class LoginPinRequest : RequestBase
    {
        public string Pin { get; set; }
        public string DeviceFootPrint { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceID { get; set; }
        public string BuildVersionNo { get; set; }
    }
}
