// Stand-in for the app's backend and outside services (not reachable here): dispatch by host and
// path. Every request the front end lets through lands here; the Host header (or the
// absolute-form target) names the service, the path the endpoint. The scheme does not matter.
// Handlers return a JsonNode, bool, int, DateTime or a Reply; unknown host/path answers 404.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Servers.Backend;
using Servers.Outside;

namespace Servers;

public sealed class Req
{
    public HttpContext Http { get; init; }
    public string Host { get; init; }
    public string Path { get; init; }
    public string Text { get; init; }
    public JsonNode Body { get; init; }
    /// <summary>The body when it is a JSON object, else an empty object.</summary>
    public JsonObject Obj { get; init; }
    public string Q(string name) => Http.Request.Query.TryGetValue(name, out var v) ? v.ToString() : null;
    public string Ident => J.Str(Obj, "IDENTIFICADOR");
    public int? Loja => J.IntOrNull(Obj, "NUMERO_LOJA");
}

public sealed record Reply(int Status, string Body, string ContentType = "application/json; charset=utf-8", byte[] Bytes = null);

public delegate object Handler(Req r);

public sealed class Router
{
    readonly Dictionary<string, Handler> exact = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Handler> wholeHost = new(StringComparer.OrdinalIgnoreCase);
    readonly Store store;
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public Router(Store store, string dataDir)
    {
        this.store = store;
        // Later maps override earlier ones for the same host/path (Special replaces a few generic ones).
        Crud.Map(this, store);
        Special.Map(this, store, dataDir);
        Relatorios.Map(this, store);
        Lookups.Map(this, store);
        Licence.Map(this, store);
        SemParar.Map(this, store);
        ConectCar.Map(this, store);
        PlugNotas.Map(this, store);
        MercadoPago.Map(this, store);
        OrendaPay.Map(this, store);
        PhotoApi.Map(this, store);
    }

    /// <summary>One endpoint: host (no port) + path (no leading slash).</summary>
    public void Add(string host, string path, Handler h) => exact[host + "/" + path] = h;

    /// <summary>Every path of a host not given by Add.</summary>
    public void AddHost(string host, Handler h) => wholeHost[host] = h;

    public async Task Handle(HttpContext ctx)
    {
        var host = ctx.Request.Host.Host.ToLowerInvariant();
        var path = (ctx.Request.Path.Value ?? "").Trim('/');
        string text;
        using (var sr = new StreamReader(ctx.Request.Body, Encoding.UTF8)) text = await sr.ReadToEndAsync();
        JsonNode body = null;
        if (!string.IsNullOrWhiteSpace(text)) { try { body = JsonNode.Parse(text); } catch (JsonException) { } }
        var req = new Req { Http = ctx, Host = host, Path = path, Text = text, Body = body, Obj = body as JsonObject ?? new JsonObject() };

        object result;
        if (exact.TryGetValue(host + "/" + path, out var h) || wholeHost.TryGetValue(host, out h))
        {
            try { lock (store.Lock) result = h(req); }
            catch (Exception e)
            {
                Console.WriteLine($"SERVERS error {ctx.Request.Method} {host}/{path}: {e}");
                result = new Reply(500, JsonSerializer.Serialize(new { erro = e.Message }));
            }
        }
        else result = new Reply(404, JsonSerializer.Serialize(new { erro = $"stand-in has no endpoint {host}/{path}" }));

        var reply = result switch
        {
            Reply r => r,
            JsonNode n => new Reply(200, n.ToJsonString(Out)),
            bool b => new Reply(200, b ? "true" : "false"),
            int i => new Reply(200, i.ToString()),
            DateTime d => new Reply(200, JsonSerializer.Serialize(J.DateTimeString(d), Out)),
            string s => new Reply(200, JsonSerializer.Serialize(s, Out)),
            null => new Reply(200, "null"),
            _ => new Reply(200, JsonSerializer.Serialize(result, Out)),
        };
        Console.WriteLine($"SERVERS {ctx.Request.Method} {host}/{path}{ctx.Request.QueryString} -> {reply.Status}");
        ctx.Response.StatusCode = reply.Status;
        ctx.Response.ContentType = reply.ContentType;
        if (reply.Bytes != null) await ctx.Response.Body.WriteAsync(reply.Bytes);
        else await ctx.Response.WriteAsync(reply.Body);
    }
}
