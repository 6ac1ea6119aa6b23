// Stand-in for the app's backend and outside services (not reachable here): the answer of an
// outside service whose stand-in is not written yet (see the one file per service beside this
// one). 501 with a JSON error, so the app's caller takes its failure path; nothing is ever
// forwarded to the real host.
namespace Servers.Outside;

public static class NotYet
{
    public static Handler For(string service) => r =>
        new Reply(501, System.Text.Json.JsonSerializer.Serialize(new { erro = $"{service}: stand-in not written yet ({r.Http.Request.Method} {r.Host}/{r.Path})" }));

    public static void Hosts(Router rt, string service, params string[] hosts)
    {
        foreach (var h in hosts) rt.AddHost(h, For(service));
    }
}
