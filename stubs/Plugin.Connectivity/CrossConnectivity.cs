// Stand-in for the Plugin.Connectivity package (not served here): only the members the app calls.
// The state is the machine's own: an up, non-loopback network interface means connected.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> Instance = new Lazy<IConnectivity>(() => new ConnectivityImplementation());

        public static IConnectivity Current => Instance.Value;
    }

    internal sealed class ConnectivityImplementation : IConnectivity
    {
        readonly object gate = new object();
        ConnectivityChangedEventHandler handlers;
        bool watching, lastState;

        public bool IsConnected => MachineOnline();

        // Raised when the machine's network addresses change and the connected state differs from
        // the last one seen; raised on the thread that noticed the change.
        public event ConnectivityChangedEventHandler ConnectivityChanged
        {
            add
            {
                lock (gate)
                {
                    handlers += value;
                    if (watching) return;
                    lastState = MachineOnline();
                    NetworkChange.NetworkAddressChanged += OnNetworkChanged;
                    NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
                    watching = true;
                }
            }
            remove
            {
                lock (gate) handlers -= value;
            }
        }

        void OnNetworkChanged(object sender, EventArgs e)
        {
            ConnectivityChangedEventHandler toCall;
            bool now = MachineOnline();
            lock (gate)
            {
                if (now == lastState) return;
                lastState = now;
                toCall = handlers;
            }
            toCall?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = now });
        }

        // The machine's network state: an up, non-loopback interface counts as connected.
        static bool MachineOnline()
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
    }
}
