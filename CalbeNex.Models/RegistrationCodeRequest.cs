/*
 * Request describing a device by its footprint, MAC address and type.
 */
namespace CalbeNex.Models
{
    public class RegistrationCodeRequest : RequestBase
    {        
        public string DeviceFootPrint { get; set; }
        public string MacAddress { get; set; }
        public string DeviceType { get; set; }
    }
}
