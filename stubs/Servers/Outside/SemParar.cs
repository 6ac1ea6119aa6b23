// Stand-in for the app's backend and outside services (not reachable here): SemParar toll-tag
// payments (Helpers/SemPararHelper.cs). POST .../aucloud/v1/estacione/informatizado/
// {autoriza|recebe|confirma} with headers x-api-key, codigoEstabelecimento, hash.
// NOT WRITTEN YET: add the endpoints here (rt.Add(Host, "aucloud/v1/estacione/informatizado/autoriza", ...)),
// doing the work the caller expects from the request, storing in Store. The store's SemParar
// settings row (servidor.example/*SemParar) is in Backend/Crud.cs.
namespace Servers.Outside;

public static class SemParar
{
    public const string Host = "homolog.apisemparar.com.br";

    public static void Map(Router rt, Store s) => NotYet.Hosts(rt, "SemParar", Host);
}
