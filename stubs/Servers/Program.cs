// Stand-in for the app's backend and outside services (not reachable here): the program's start.
// One process on 127.0.0.1: an HTTP proxy front end (plain absolute-form requests and CONNECT
// tunnels ended with a certificate from a local CA) that answers every host the app calls from
// one SQLite file, an SMTP listener that keeps the mail it receives, and the network printer (raw
// TCP) that keeps what it is sent.
//   dotnet Servers.dll [--port N] [--data DIR] [--smtp-port N] [--printer-port N]
// Prints "SERVERS READY port=<port> ca=<ca.pem> smtp=<port> printer=<port>" once listening and writes the port
// to DIR/port. Ends cleanly on SIGTERM / Ctrl+C.
using System.Net;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Servers;
using Servers.Front;

int port = 0, smtpPort = 25, printerPort = 9100;
string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quabeTro-servers");
for (int i = 0; i < args.Length; i++)
{
    string next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
    switch (args[i])
    {
        case "--port": port = int.Parse(next()); break;
        case "--data": data = next(); break;
        case "--smtp-port": smtpPort = int.Parse(next()); break;
        case "--printer-port": printerPort = int.Parse(next()); break;
        default:
            Console.Error.WriteLine("usage: Servers [--port N] [--data DIR] [--smtp-port N] [--printer-port N]  (unknown: " + args[i] + ")");
            return 2;
    }
}
data = Path.GetFullPath(data);
Directory.CreateDirectory(data);

var ca = CertAuthority.LoadOrCreate(data);
var store = new Store(Path.Combine(data, "servers.db"));
var router = new Router(store, data);

var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.Configure<HostOptions>(o => o.ShutdownTimeout = TimeSpan.FromSeconds(3));
builder.WebHost.ConfigureKestrel(k =>
{
    k.AllowHostHeaderOverride = true;          // absolute-form target wins over the Host header
    k.Limits.MaxRequestBodySize = null;         // photos travel inside the JSON
    k.Listen(IPAddress.Loopback, port, lo =>
    {
        lo.Protocols = HttpProtocols.Http1;
        lo.Use(next => ctx => ProxyFront.OnConnection(ctx, next, ca));
    });
});
var app = builder.Build();
app.Run(router.Handle);

await app.StartAsync();
var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
port = new Uri(address).Port;

var smtp = new SmtpServer(ca, Path.Combine(data, "mail.txt"));
int smtpBound = smtp.Start(smtpPort, app.Lifetime.ApplicationStopping);
int printerBound = new PrinterServer(data).Start(printerPort, app.Lifetime.ApplicationStopping);

File.WriteAllText(Path.Combine(data, "port"), port.ToString());
Console.WriteLine($"SERVERS READY port={port} ca={ca.PemPath} smtp={(smtpBound > 0 ? smtpBound.ToString() : "off")} printer={(printerBound > 0 ? printerBound.ToString() : "off")}");
await app.WaitForShutdownAsync();
store.Dispose();
return 0;
