// Stand-in for Xamarin.Essentials DeviceInfo and DeviceDisplay: a fixed Android phone.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        // The Android version of the stand-in phone.
        public static Version Version => new Version(11, 0);
    }

    /// <summary>
    /// Only Android and UWP are defined here. Xamarin.Essentials also has iOS, macOS, tvOS,
    /// watchOS, Tizen and Unknown, so code that uses those does not build against this stub.
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name);
        public override bool Equals(object obj) => obj is DevicePlatform p && Equals(p);
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceDisplay
    {
        // A plain 720 x 1280 pixel phone screen at density 2.
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(720, 1280, 2);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }
}
