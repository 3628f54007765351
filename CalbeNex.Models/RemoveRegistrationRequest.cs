/*
 * Request identifying a device only by its footprint string.
 */
namespace CalbeNex.Models
{
    public class RemoveRegistrationRequest : RequestBase
    {
        public string DeviceFootPrint { get; set; }
    }
}
