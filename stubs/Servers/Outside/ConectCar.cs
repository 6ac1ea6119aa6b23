// Stand-in for the app's backend and outside services (not reachable here): the ConectCar
// toll-tag gateway (Helpers/ConectCarHelper.cs), QA and production hosts, headers Usuario/Senha:
//   GET  clientes?Placa=&codigoConveniado=&identificador=
//   POST pagamentosPorPlaca/solicitarAutorizacao
//   PUT  pagamentosPorPlaca/{cod}/Capturar
//   GET  pagamentosPorPlaca?data=dd/MM/yyyy&...
// Tag holders are the gateway's own list (entity CONECTCAR_CLIENTES, {Placa, NomeCliente}): a
// POST to clientes adds one, as the tag operator's sign-up would. Paths not written yet answer 501.
// The store's ConectCar settings row (api.parking.example/*ConectCar) is in Backend/Crud.cs.
using System.Text.Json.Nodes;

namespace Servers.Outside;

public static class ConectCar
{
    public static readonly string[] Hosts = { "conectcarapigateway-qa.azure-api.net", "gateway.conectcar.com" };
    static readonly string[] Bases = { "autorizador/estacionamento/api/v1/", "estacionamento/api/v1/" };

    public static void Map(Router rt, Store s)
    {
        NotYet.Hosts(rt, "ConectCar", Hosts);
        for (int i = 0; i < Hosts.Length; i++)
            rt.Add(Hosts[i], Bases[i] + "clientes", r => Clientes(s, r));
    }

    /// <summary>The gateway answers only a caller with its credentials.</summary>
    static bool Credenciado(Req r) =>
        !string.IsNullOrEmpty(r.Http.Request.Headers["Usuario"]) && !string.IsNullOrEmpty(r.Http.Request.Headers["Senha"]);

    static object Clientes(Store s, Req r)
    {
        if (r.Http.Request.Method == "POST")
            return s.Insert("CONECTCAR_CLIENTES", J.Clone(r.Obj), "", 0);
        if (!Credenciado(r))
            return new Reply(401, "{\"Sucesso\":false,\"Notificacoes\":[\"Usuario ou Senha invalidos\"]}");
        string placa = (r.Q("Placa") ?? "").Trim();
        var cliente = s.Query("CONECTCAR_CLIENTES", anyTenant: true).Select(x => x.Obj)
                       .LastOrDefault(o => string.Equals(J.Str(o, "Placa"), placa, StringComparison.OrdinalIgnoreCase));
        if (cliente == null)
            return new JsonObject { ["Sucesso"] = false, ["Dados"] = null, ["Notificacoes"] = new JsonArray("Placa sem TAG ativa") };
        return new JsonObject
        {
            ["Sucesso"] = true,
            ["Dados"] = new JsonObject { ["NomeCliente"] = J.Str(cliente, "NomeCliente"), ["CodigoRetorno"] = 0, ["Identificador"] = r.Q("identificador") },
            ["Notificacoes"] = new JsonArray(),
        };
    }
}
