/*
 * Response derived from ResponseBase that reports one device-registration flag.
 */
namespace CalbeNex.Models
{
    public class DeviceRegisteredResponse : ResponseBase
    {
        public bool IsDeviceRegistered { get; set; }
    }
}
