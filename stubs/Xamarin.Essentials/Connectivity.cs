// Stand-in for Xamarin.Essentials.Connectivity: the machine's real network state
// (an up, non-loopback interface means Internet, else None).
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            StubSupport.MachineOnline() ? NetworkAccess.Internet : NetworkAccess.None;
    }
}
