// Stand-in for the app's backend and outside services (not reachable here): the ConectCar
// toll-tag gateway (Helpers/ConectCarHelper.cs), QA and production hosts, headers Usuario/Senha:
//   GET  clientes?Placa=&codigoConveniado=&identificador=
//   POST pagamentosPorPlaca/solicitarAutorizacao
//   PUT  pagamentosPorPlaca/{cod}/Capturar
//   GET  pagamentosPorPlaca?data=dd/MM/yyyy&...
// Tag holders are the gateway's own list (entity CONECTCAR_CLIENTES, {Placa, NomeCliente}): a
// POST to clientes adds one, as the tag operator's sign-up would. Paths not written yet answer 501.
// A payment is authorised for a holder's plate with the token its holder shows (Token, given at
// sign-up) and kept (entity CONECTCAR_AUTORIZACOES, status 1 authorised, 2 captured) until its
// capture by code, plate and ticket; a wrong token or plate is refused (Sucesso false).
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
        for (int i = 0; i < Hosts.Length; i++)
        {
            string b = Bases[i];
            rt.Add(Hosts[i], b + "pagamentosPorPlaca/solicitarAutorizacao", r => Autoriza(s, r));
            rt.Add(Hosts[i], b + "pagamentosPorPlaca", r => Transacoes(s, r));
            rt.AddHost(Hosts[i], r => r.Path.StartsWith(b + "pagamentosPorPlaca/") && r.Path.EndsWith("/Capturar")
                ? Captura(s, r, r.Path.Split('/')[^2]) : NotYet.For("ConectCar")(r));
        }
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

    static JsonObject Resposta(bool ok, JsonObject dados, string nota) => new()
    {
        ["Sucesso"] = ok, ["Dados"] = dados, ["Notificacoes"] = nota == null ? new JsonArray() : new JsonArray(nota),
    };

    static object Autoriza(Store s, Req r)
    {
        if (!Credenciado(r))
            return new Reply(401, "{\"Sucesso\":false,\"Notificacoes\":[\"Usuario ou Senha invalidos\"]}");
        string placa = J.Str(r.Obj, "PLACA");
        var cliente = s.Query("CONECTCAR_CLIENTES", anyTenant: true).Select(x => x.Obj).LastOrDefault(o => J.Same(o, "Placa", placa));
        if (cliente == null)
            return Resposta(false, new JsonObject { ["CodigoRetorno"] = 1 }, "Placa sem TAG ativa");
        if (string.IsNullOrEmpty(J.Str(r.Obj, "Token")) || !J.Same(cliente, "Token", J.Str(r.Obj, "Token")))
            return Resposta(false, new JsonObject { ["CodigoRetorno"] = 2 }, "Token invalido");
        var aut = J.Clone(r.Obj);
        aut["CodigoAutorizacao"] = Random.Shared.NextInt64(100000000, 999999999).ToString();
        aut["Status"] = 1;
        s.Insert("CONECTCAR_AUTORIZACOES", aut, "", 0);
        return Resposta(true, new JsonObject { ["CodigoAutorizacao"] = J.Str(aut, "CodigoAutorizacao"), ["CodigoRetorno"] = 0, ["Identificador"] = J.Str(r.Obj, "Identificador") }, null);
    }

    /// <summary>The authorisations of a day (data=dd/MM/yyyy, by exit time) for the caller's Identificador.</summary>
    static object Transacoes(Store s, Req r)
    {
        if (!Credenciado(r))
            return new Reply(401, "{\"Sucesso\":false,\"Notificacoes\":[\"Usuario ou Senha invalidos\"]}");
        DateTime.TryParseExact(r.Q("data"), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dia);
        var auts = s.Query("CONECTCAR_AUTORIZACOES", anyTenant: true).Select(x => x.Obj)
            .Where(o => J.Same(o, "Identificador", r.Q("Identificador")) && J.Date(o, "DataHoraSaida")?.Date == dia.Date)
            .Select(o => new JsonObject { ["CodigoAutorizacao"] = long.Parse(J.Str(o, "CodigoAutorizacao")), ["Placa"] = J.Str(o, "PLACA"),
                                          ["Ticket"] = J.Str(o, "Ticket"), ["Status"] = J.Int(o, "Status") });
        return Resposta(true, new JsonObject { ["CodigoRetorno"] = 0, ["Identificador"] = r.Q("Identificador"), ["Autorizacoes"] = J.Arr(auts) }, null);
    }

    static object Captura(Store s, Req r, string codigo)
    {
        if (!Credenciado(r))
            return new Reply(401, "{\"Sucesso\":false,\"Notificacoes\":[\"Usuario ou Senha invalidos\"]}");
        var aut = s.Query("CONECTCAR_AUTORIZACOES", anyTenant: true).LastOrDefault(x => J.Same(x.Obj, "CodigoAutorizacao", codigo)
                      && J.Same(x.Obj, "PLACA", J.Str(r.Obj, "Placa")) && J.Same(x.Obj, "Ticket", J.Str(r.Obj, "Ticket")) && J.Int(x.Obj, "Status") == 1);
        if (aut == null)
            return Resposta(false, new JsonObject { ["CodigoRetorno"] = 3 }, "Autorizacao nao encontrada");
        aut.Obj["Status"] = 2;
        s.Update(aut.Id, aut.Obj, "", 0);
        return Resposta(true, new JsonObject { ["CodigoRetorno"] = 0, ["Identificador"] = J.Str(r.Obj, "Identificador") }, null);
    }
}
