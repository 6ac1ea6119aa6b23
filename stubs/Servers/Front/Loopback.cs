// Stand-in for the app's backend and outside services (not reachable here): the raw TCP listeners
// on 127.0.0.1 (mail, network printer), one task per connection.
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;

namespace Servers.Front;

public static class Loopback
{
    /// <summary>Starts listening on 127.0.0.1:port (0 = a free port, negative = off) and hands each
    /// connection to session. Returns the port bound, or 0 when off or the port cannot be had (a
    /// warning is printed).</summary>
    public static int Listen(string name, int port, CancellationToken stop, Func<Stream, CancellationToken, Task> session)
    {
        if (port < 0) return 0;
        TcpListener listener;
        try { listener = new TcpListener(IPAddress.Loopback, port); listener.Start(); }
        catch (SocketException e)
        {
            Console.Error.WriteLine($"SERVERS warning: {name} listener not started on port {port}: {e.Message}");
            return 0;
        }
        stop.Register(listener.Stop);
        _ = Task.Run(async () =>
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(stop); } catch { break; }
                _ = Task.Run(async () => { using (c) try { await session(c.GetStream(), stop); } catch (Exception e) when (e is IOException or AuthenticationException or OperationCanceledException or SocketException) { } });
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}
