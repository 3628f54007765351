// Stands in for Xamarin.Essentials' AppInfo, DeviceInfo and DeviceDisplay: plain values of the app
// and of a stand-in Android phone.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string Name => "CalbeNex";

        public static string PackageName => "com.velvanix.melratec";

        public static Version Version { get; } = new Version(1, 0, 0);
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => name;
    }

    public readonly struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name) => this.name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        public static string Model => "Stand-in phone";

        public static string Manufacturer => "CalbeNex";

        public static string Name => Environment.MachineName;

        public static string VersionString => "11";

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public struct DisplayInfo
    {
    }

    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }

        /// <summary>
        /// This is always the default of an empty struct here; the real MainDisplayInfo carries the
        /// screen's width, height, density and rotation.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => default;
    }
}
