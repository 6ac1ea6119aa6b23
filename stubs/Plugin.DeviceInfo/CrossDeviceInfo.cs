// Stand-in for the Plugin.DeviceInfo package (not served here): only the members the app calls.
// Id is a GUID made on first use and kept in device-id.txt in the app's data folder
// ($QUABETRO_DATA, else ~/.quabeTro), so it stays the same for this machine.
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        static readonly Lazy<IDeviceInfo> Instance = new Lazy<IDeviceInfo>(() => new DeviceInfoImplementation());

        public static IDeviceInfo Current => Instance.Value;
    }

    internal sealed class DeviceInfoImplementation : IDeviceInfo
    {
        static readonly object Gate = new object();

        public string Id
        {
            get
            {
                lock (Gate)
                {
                    var dir = Environment.GetEnvironmentVariable("QUABETRO_DATA");
                    if (string.IsNullOrEmpty(dir))
                        dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quabeTro");
                    var file = Path.Combine(dir, "device-id.txt");
                    if (File.Exists(file))
                    {
                        var kept = File.ReadAllText(file).Trim();
                        if (kept.Length > 0) return kept;
                    }
                    var id = Guid.NewGuid().ToString();
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(file, id);
                    return id;
                }
            }
        }
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }
}
