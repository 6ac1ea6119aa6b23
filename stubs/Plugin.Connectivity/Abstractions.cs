// Stand-in for the Plugin.Connectivity package (not served here): the abstraction types the app uses.
using System;

namespace Plugin.Connectivity.Abstractions
{
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public interface IConnectivity
    {
        bool IsConnected { get; }

        event ConnectivityChangedEventHandler ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
