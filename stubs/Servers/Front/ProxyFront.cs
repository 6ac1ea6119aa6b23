// Stand-in for the app's backend and outside services (not reachable here): the proxy front end.
// The app runs with HTTP_PROXY/HTTPS_PROXY pointing here. Plain requests arrive in absolute form
// ("POST http://host/path HTTP/1.1") and Kestrel parses them as they are; "CONNECT host:443"
// is answered here, TLS is ended with a certificate for that host signed by the local CA, and the
// decrypted bytes go on to the same Kestrel HTTP/1.1 pipeline (the Host header names the host).
// Nothing is ever forwarded to a real host.
using System.Buffers;
using System.IO.Pipelines;
using System.Net.Security;
using System.Security.Authentication;
using System.Text;
using Microsoft.AspNetCore.Connections;

namespace Servers.Front;

public static class ProxyFront
{
    static readonly byte[] Connect = Encoding.ASCII.GetBytes("CONNECT ");
    static readonly byte[] HeaderEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

    public static async Task OnConnection(ConnectionContext ctx, ConnectionDelegate next, CertAuthority ca)
    {
        var input = ctx.Transport.Input;
        string target;
        while (true)
        {
            var r = await input.ReadAsync();
            var buf = r.Buffer;
            var head = buf.Slice(0, Math.Min(buf.Length, Connect.Length)).ToArray();
            if (!Connect.AsSpan(0, head.Length).SequenceEqual(head) || (head.Length == 0 && r.IsCompleted))
            {
                input.AdvanceTo(buf.Start);            // not a tunnel: Kestrel reads it from the start
                await next(ctx);
                return;
            }
            var end = Find(buf, HeaderEnd);
            if (end >= 0)
            {
                var text = Encoding.ASCII.GetString(buf.Slice(0, end).ToArray());
                input.AdvanceTo(buf.GetPosition(end + HeaderEnd.Length));
                target = text.Split("\r\n")[0].Split(' ')[1];
                break;
            }
            if (r.IsCompleted || buf.Length > 16384) { input.AdvanceTo(buf.End); return; }
            input.AdvanceTo(buf.Start, buf.End);
        }

        string host = HostOf(target);
        await ctx.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
        var original = ctx.Transport;
        var ssl = new SslStream(new DuplexStream(original.Input.AsStream(true), original.Output.AsStream(true)), false);
        try
        {
            await ssl.AuthenticateAsServerAsync((_, hello, _, _) => ValueTask.FromResult(new SslServerAuthenticationOptions
            {
                ServerCertificateContext = ca.For(string.IsNullOrEmpty(hello.ServerName) ? host : hello.ServerName),
                EnabledSslProtocols = SslProtocols.Tls12 | SslProtocols.Tls13,
            }), null, ctx.ConnectionClosed);
        }
        catch (Exception e)
        {
            Console.WriteLine($"SERVERS TLS failed for {target}: {e.GetBaseException().Message}");
            await ssl.DisposeAsync();
            return;
        }
        ctx.Transport = new DuplexPipe(PipeReader.Create(ssl), PipeWriter.Create(ssl));
        try { await next(ctx); }
        finally { ctx.Transport = original; await ssl.DisposeAsync(); }
    }

    static string HostOf(string authority)
    {
        if (authority.StartsWith('[')) return authority[1..authority.IndexOf(']')];
        int c = authority.LastIndexOf(':');
        return c > 0 ? authority[..c] : authority;
    }

    static long Find(ReadOnlySequence<byte> buf, byte[] what)
    {
        var reader = new SequenceReader<byte>(buf);
        return reader.TryReadTo(out ReadOnlySequence<byte> before, what, advancePastDelimiter: false) ? before.Length : -1;
    }

    sealed class DuplexPipe(PipeReader input, PipeWriter output) : IDuplexPipe
    {
        public PipeReader Input { get; } = input;
        public PipeWriter Output { get; } = output;
    }

    /// <summary>One stream over the connection's two directions, for SslStream.</summary>
    sealed class DuplexStream(Stream read, Stream write) : Stream
    {
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] b, int o, int c) => read.Read(b, o, c);
        public override ValueTask<int> ReadAsync(Memory<byte> m, CancellationToken t = default) => read.ReadAsync(m, t);
        public override Task<int> ReadAsync(byte[] b, int o, int c, CancellationToken t) => read.ReadAsync(b, o, c, t);
        public override void Write(byte[] b, int o, int c) { write.Write(b, o, c); write.Flush(); }
        public override async ValueTask WriteAsync(ReadOnlyMemory<byte> m, CancellationToken t = default) { await write.WriteAsync(m, t); await write.FlushAsync(t); }
        public override Task WriteAsync(byte[] b, int o, int c, CancellationToken t) => WriteAsync(b.AsMemory(o, c), t).AsTask();
        public override void Flush() => write.Flush();
        public override Task FlushAsync(CancellationToken t) => write.FlushAsync(t);
        public override long Seek(long o, SeekOrigin s) => throw new NotSupportedException();
        public override void SetLength(long v) => throw new NotSupportedException();
    }
}
