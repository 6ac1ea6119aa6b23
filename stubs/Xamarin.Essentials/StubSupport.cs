// Stand-in for the Xamarin.Essentials package (its served build throws on every device call):
// shared helpers of this stand-in, not part of the real API.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    internal static class StubSupport
    {
        // The app's data folder: $QUABETRO_DATA if set, else ~/.quabeTro.
        internal static string DataFolder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("QUABETRO_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quabeTro");
                return dir;
            }
        }

        // The machine's network state: an up, non-loopback interface counts as internet.
        internal static bool MachineOnline()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up &&
                    n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            }
            catch (NetworkInformationException)
            {
                return false;
            }
        }

        // What a device action would do, told to the text screen.
        internal static void Print(string text)
        {
            Xamarin.Forms.MessagingCenter.Send<object, string>(typeof(StubSupport), "Stub.Print", text);
        }
    }
}
