// Stand-in for the app's backend and outside services (not reachable here): the mail servers the
// app sends to (smtp.mailhost.example, smtp.mail.example, smtp.empresa.example, port 25; the run
// maps those names to 127.0.0.1). Speaks enough ESMTP for System.Net.Mail.SmtpClient, with or
// without EnableSsl: EHLO/HELO, STARTTLS (certificate for the name the client asked, from the local
// CA), AUTH LOGIN/PLAIN (any credentials), MAIL FROM, RCPT TO, DATA, RSET, NOOP, QUIT.
// Each message is appended to <data>/mail.txt (From, To, Subject, body) and announced on stdout.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Text.RegularExpressions;

namespace Servers.Front;

public sealed class SmtpServer(CertAuthority ca, string mailFile)
{
    static readonly string[] DefaultNames = { "smtp.mailhost.example", "smtp.mail.example", "smtp.empresa.example", "localhost", "127.0.0.1" };
    readonly object fileLock = new();

    /// <summary>Starts listening on 127.0.0.1:port (0 = a free port, negative = off). Returns the
    /// port bound, or 0 when off or the port cannot be had (a warning is printed).</summary>
    public int Start(int port, CancellationToken stop) => Loopback.Listen("SMTP", port, stop, Session);

    async Task Session(Stream stream, CancellationToken stop)
    {
        var io = new LineIo(stream);
        bool tls = false;
        string from = null; var to = new List<string>();
        await io.Send("220 quabeTro-servers ESMTP stand-in");
        while (true)
        {
            var line = await io.ReadLine(stop);
            if (line == null) return;
            var verb = line.Split(' ', 2)[0].ToUpperInvariant();
            var arg = line.Length > verb.Length ? line[(verb.Length + 1)..].Trim() : "";
            switch (verb)
            {
                case "EHLO":
                    // SIZE is advertised, but no message length is checked; the only cap is the
                    // one-million-byte line limit in LineIo.
                    await io.Send("250-quabeTro-servers", tls ? null : "250-STARTTLS", "250-AUTH LOGIN PLAIN", "250-8BITMIME", "250 SIZE 52428800");
                    break;
                case "HELO": await io.Send("250 quabeTro-servers"); break;
                case "STARTTLS":
                    if (tls) { await io.Send("503 already in TLS"); break; }
                    await io.Send("220 ready to start TLS");
                    var ssl = new SslStream(stream, false);
                    await ssl.AuthenticateAsServerAsync((_, hello, _, _) => ValueTask.FromResult(new SslServerAuthenticationOptions
                    {
                        ServerCertificateContext = string.IsNullOrEmpty(hello.ServerName) ? ca.For(DefaultNames) : ca.For(hello.ServerName),
                        EnabledSslProtocols = SslProtocols.Tls12 | SslProtocols.Tls13,
                    }), null, stop);
                    stream = ssl; io = new LineIo(ssl); tls = true; from = null; to.Clear();
                    break;
                case "AUTH":
                    var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var mech = parts.Length > 0 ? parts[0].ToUpperInvariant() : "";
                    if (mech == "LOGIN")
                    {
                        if (parts.Length < 2) { await io.Send("334 VXNlcm5hbWU6"); await io.ReadLine(stop); }
                        await io.Send("334 UGFzc3dvcmQ6"); await io.ReadLine(stop);
                        await io.Send("235 2.7.0 authenticated");
                    }
                    else if (mech == "PLAIN")
                    {
                        if (parts.Length < 2) { await io.Send("334 "); await io.ReadLine(stop); }
                        await io.Send("235 2.7.0 authenticated");
                    }
                    else await io.Send("504 unrecognised authentication type");
                    break;
                // MAIL and RCPT are accepted in any order, before EHLO and for any address text,
                // where an RFC 5321 server answers 503 to RCPT before MAIL; only DATA checks that
                // both came.
                case "MAIL": from = Addr(arg); to.Clear(); await io.Send("250 2.1.0 ok"); break;
                case "RCPT": to.Add(Addr(arg)); await io.Send("250 2.1.5 ok"); break;
                case "DATA":
                    if (from == null || to.Count == 0) { await io.Send("503 need MAIL and RCPT first"); break; }
                    await io.Send("354 end with <CRLF>.<CRLF>");
                    var raw = new StringBuilder();
                    while (true)
                    {
                        var l = await io.ReadLine(stop);
                        if (l == null) return;
                        if (l == ".") break;
                        raw.Append(l.StartsWith("..") ? l[1..] : l).Append("\r\n");
                    }
                    // The message is only written to the mail file and is never relayed to the
                    // recipients.
                    Keep(from, to, raw.ToString());
                    await io.Send("250 2.0.0 queued");
                    from = null; to.Clear();
                    break;
                case "RSET": from = null; to.Clear(); await io.Send("250 ok"); break;
                case "NOOP": await io.Send("250 ok"); break;
                case "QUIT": await io.Send("221 bye"); return;
                default: await io.Send("502 command not implemented"); break;
            }
        }
    }

    static string Addr(string arg)
    {
        var m = Regex.Match(arg, "<([^>]*)>");
        return m.Success ? m.Groups[1].Value : arg.Split(':', 2).Last().Trim();
    }

    void Keep(string from, List<string> to, string raw)
    {
        var (headers, body) = Mime.Split(raw);
        var subject = Mime.DecodeWords(Mime.Header(headers, "Subject") ?? "");
        var text = Mime.DecodeBody(headers, body);
        var entry = new StringBuilder()
            .Append("=== ").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append(" ===\n")
            .Append("From: ").Append(from).Append('\n')
            .Append("To: ").Append(string.Join(", ", to)).Append('\n')
            .Append("Subject: ").Append(subject).Append('\n').Append('\n')
            .Append(text.Replace("\r\n", "\n").TrimEnd()).Append("\n\n");
        lock (fileLock) File.AppendAllText(mailFile, entry.ToString());
        Console.WriteLine($"SERVERS MAIL from={from} to={string.Join(",", to)} subject={subject}");
    }

    /// <summary>CRLF line reading and writing straight on the stream (no read-ahead, so STARTTLS
    /// can take over the same stream).</summary>
    sealed class LineIo(Stream s)
    {
        readonly byte[] one = new byte[1];
        public async Task<string> ReadLine(CancellationToken stop)
        {
            var buf = new List<byte>();
            while (true)
            {
                if (await s.ReadAsync(one, stop) == 0) return buf.Count == 0 ? null : Encoding.UTF8.GetString(buf.ToArray());
                if (one[0] == '\n') break;
                buf.Add(one[0]);
                if (buf.Count > 1_000_000) throw new IOException("line too long");
            }
            if (buf.Count > 0 && buf[^1] == '\r') buf.RemoveAt(buf.Count - 1);
            return Encoding.UTF8.GetString(buf.ToArray());
        }
        public async Task Send(params string[] lines)
        {
            var text = string.Concat(lines.Where(l => l != null).Select(l => l + "\r\n"));
            await s.WriteAsync(Encoding.ASCII.GetBytes(text));
            await s.FlushAsync();
        }
    }
}

/// <summary>Just enough MIME to show what System.Net.Mail sends: headers, encoded words,
/// base64 / quoted-printable single-part bodies.</summary>
static class Mime
{
    public static (List<(string, string)>, string) Split(string raw)
    {
        int end = raw.IndexOf("\r\n\r\n", StringComparison.Ordinal);
        string head = end < 0 ? raw : raw[..end], body = end < 0 ? "" : raw[(end + 4)..];
        var headers = new List<(string, string)>();
        foreach (var line in head.Split("\r\n"))
        {
            if ((line.StartsWith(' ') || line.StartsWith('\t')) && headers.Count > 0)
                headers[^1] = (headers[^1].Item1, headers[^1].Item2 + line.TrimStart());   // unfold
            else if (line.IndexOf(':') is int c and > 0)
                headers.Add((line[..c].Trim(), line[(c + 1)..].Trim()));
        }
        return (headers, body);
    }

    public static string Header(List<(string, string)> h, string name) =>
        h.FirstOrDefault(x => string.Equals(x.Item1, name, StringComparison.OrdinalIgnoreCase)).Item2;

    static Encoding Charset(string name)
    {
        try { return Encoding.GetEncoding(name.Trim('"', ' ')); } catch { return Encoding.UTF8; }
    }

    public static string DecodeWords(string s) => Regex.Replace(s, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=\s*", m =>
    {
        var enc = Charset(m.Groups[1].Value);
        var bytes = m.Groups[2].Value.ToUpperInvariant() == "B" ? Convert.FromBase64String(m.Groups[3].Value)
                                                                : QuotedPrintable(m.Groups[3].Value.Replace('_', ' '));
        return enc.GetString(bytes);
    });

    public static string DecodeBody(List<(string, string)> headers, string body)
    {
        var type = Header(headers, "Content-Type") ?? "text/plain";
        var cs = Regex.Match(type, "charset=\"?([^\";]+)", RegexOptions.IgnoreCase);
        var enc = cs.Success ? Charset(cs.Groups[1].Value) : Encoding.UTF8;
        // Only a single-part body is decoded; multipart content, such as mail with attachments,
        // falls to the default arm and is stored as raw MIME text.
        return (Header(headers, "Content-Transfer-Encoding") ?? "").ToLowerInvariant() switch
        {
            "base64" => enc.GetString(Convert.FromBase64String(Regex.Replace(body, @"\s", ""))),
            "quoted-printable" => enc.GetString(QuotedPrintable(Regex.Replace(body, "=\r\n", ""))),
            _ => body,
        };
    }

    static byte[] QuotedPrintable(string s)
    {
        var outp = new List<byte>();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '=' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
            { outp.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
            else outp.AddRange(Encoding.UTF8.GetBytes(s[i].ToString()));
        }
        return outp.ToArray();
    }
}
