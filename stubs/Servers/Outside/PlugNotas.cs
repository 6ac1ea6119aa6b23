// Stand-in for the app's backend and outside services (not reachable here): PlugNotas NFS-e
// (Helpers/TecnoSpeedHelper.cs): POST /nfse ([TECNO_GERA_RPS]) and GET /nfse/consultar/{id},
// header x-api-key, on the production and sandbox hosts.
// NOT WRITTEN YET: add the endpoints here (issue an id, keep the note in Store, answer the query).
namespace Servers.Outside;

public static class PlugNotas
{
    public static readonly string[] Hosts = { "api.plugnotas.com.br", "api.sandbox.plugnotas.com.br" };

    public static void Map(Router rt, Store s) => NotYet.Hosts(rt, "PlugNotas", Hosts);
}
