// Stands in for Xam.Plugin.DeviceInfo: CrossDeviceInfo.Current answers with this device's values
// (the machine name as its id; the app runs as its Android head).
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        sealed class DeviceInfoImplementation : IDeviceInfo
        {
            public string Id => Environment.MachineName;

            public Platform Platform => Platform.Android;
        }
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Unknown,
        iOS,
        Android
    }

    public interface IDeviceInfo
    {
        string Id { get; }

        Platform Platform { get; }
    }
}
