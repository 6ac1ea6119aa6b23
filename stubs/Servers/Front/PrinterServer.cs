// Stand-in for the network (Ethernet/Wi-Fi) ESC/POS printer the app prints to (raw TCP, port 9100,
// at the IP saved in the app's printer settings; runs set it to 127.0.0.1). Every byte received is
// appended to <data>/printer-net.bin; what it would print is read as text by the Bluetooth
// printer's reader (stubs/Android/Bluetooth/EscPosText.cs) and appended to <data>/printer-net.txt
// and stdout as "SERVERS PRINTER <line>".
using Android.Bluetooth;

namespace Servers.Front;

public sealed class PrinterServer(string data)
{
    readonly object fileLock = new();

    /// <summary>Starts listening on 127.0.0.1:port (0 = a free port, negative = off). Returns the
    /// port bound, or 0 when off or the port cannot be had (a warning is printed).</summary>
    public int Start(int port, CancellationToken stop) => Loopback.Listen("printer", port, stop, Job);

    /// <summary>One connection is one print job: its bytes are kept as they arrive.</summary>
    async Task Job(Stream stream, CancellationToken stop)
    {
        var text = new EscPosText();
        var buffer = new byte[8192];
        int n;
        while ((n = await stream.ReadAsync(buffer, stop)) > 0)
        {
            lock (fileLock)
                using (var bin = new FileStream(Path.Combine(data, "printer-net.bin"), FileMode.Append))
                    bin.Write(buffer, 0, n);
            Keep(text.Feed(buffer, 0, n));
        }
        Keep(text.Finish());
    }

    void Keep(List<string> lines)
    {
        if (lines.Count == 0) return;
        lock (fileLock)
            File.AppendAllLines(Path.Combine(data, "printer-net.txt"), lines);
        foreach (var l in lines)
            Console.WriteLine("SERVERS PRINTER " + l);
    }
}
