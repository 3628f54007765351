/*
 * Request body, derived from RequestBase, carrying a device footprint and build version.
 */
namespace CalbeNex.Models
{
    public class DeviceRegisteredRequest : RequestBase
    {

        public string DeviceFootPrint { get; set; }
        public string BuildVersionNo { get; set; }
    }
}
