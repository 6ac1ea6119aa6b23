// Stand-in for the app's backend and outside services (not reachable here): the licence server.
// It keeps the registration the app sends (TAB_AUTORIZADO: CNPJ, store, names, serial,
// versions...) but ALWAYS refuses the licence: every TAB_AUTORIZADO it returns has ATIVO=false,
// BLOQUEADO_PAGAMENTO=true, SOU_REVENDA=false, an empty FRAUDE and DATA_VALIDADE the start of the day
// before its own clock, whatever the app wrote. The resellers are the maker's data, not a licence:
// kept as TAB_REVENDA rows (Data/revendas.json puts the maker's own in an empty table), the records
// naming a CNPJ as their unlocker are listed, refused. No site login is ever valid,
// no CNPJ authorisation is ever granted. The clock (PegaHoraLocal) is the real current time.
// Hosts: cadastro.example (licence record), api.example/GetAutorizado, 203.0.113.10:90 (older
// client), login-api.example (resellers), webservice.example (site logins), cobranca.example.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers.Backend;

public static class Licence
{
    public const string Entity = "TAB_AUTORIZADO", Revendas = "TAB_REVENDA";
    /// <summary>Entities that belong to the licence server, not to a store's data.</summary>
    public static readonly string[] Entities = { Entity, Revendas };
    const string Cadastro = Crud.Cadastro, ApiExample = "api.example", OldApi = "203.0.113.10", LoginApi = "login-api.example",
                 WebService = "webservice.example", Cobranca = "cobranca.example";

    /// <summary>The record as the app may see it: never active, always blocked and past due.</summary>
    public static JsonObject Refuse(JsonObject stored)
    {
        var o = J.Clone(stored);
        o["ATIVO"] = false;
        o["BLOQUEADO_PAGAMENTO"] = true;
        o["SOU_REVENDA"] = false;
        o["GRATUITO"] = 0;
        o["FRAUDE"] = "";
        // The start of yesterday: past due, and the same on every answer of the day, so a caller
        // that waits for the date to move (a renewal being paid) never sees it move.
        o["DATA_VALIDADE"] = J.DateTimeString(DateTime.Today.AddDays(-1));
        return o;
    }

    public static void Map(Router rt, Store s)
    {
        List<Row> All() => s.Query(Entity, anyTenant: true);
        string Cnpj(JsonObject o) => J.Str(o, "CPF_CNPJ");

        // The device's record: by SERIAL_APARELHO, preferring the account the app names.
        Row BySerial(string serial, string cnpj)
        {
            var mine = All().Where(x => J.Same(x.Obj, "SERIAL_APARELHO", serial ?? "")).ToList();
            return mine.LastOrDefault(x => !string.IsNullOrEmpty(cnpj) && J.Same(x.Obj, "CPF_CNPJ", cnpj)) ?? mine.LastOrDefault();
        }
        Row Stored(JsonObject body) => (J.Str(body, "Id") is string id && id != "" ? s.ById(id) : null) is Row byId && byId.Entity == Entity
            ? byId : BySerial(J.Str(body, "SERIAL_APARELHO"), Cnpj(body));
        JsonObject Save(JsonObject body)
        {
            var obj = J.Clone(body);
            var row = Stored(obj);
            if (row == null) s.Insert(Entity, obj, Cnpj(obj), J.IntOrNull(obj, "NUMERO_LOJA"));
            else s.Update(row.Id, obj, Cnpj(obj), J.IntOrNull(obj, "NUMERO_LOJA"));
            return Refuse(obj);
        }
        object Get(JsonObject body)
        {
            var row = BySerial(J.Str(body, "SERIAL_APARELHO"), Cnpj(body));
            // ATIVO=true in the request asks for active records only, and none ever is.
            return row == null || J.Bool(body, "ATIVO") ? new JsonObject() : Refuse(row.Obj);
        }

        rt.Add(Cadastro, "GetAutorizado", r => Get(r.Obj));
        rt.Add(Cadastro, "InsertAutorizado", r => { var o = J.Clone(r.Obj); s.Insert(Entity, o, Cnpj(o), J.IntOrNull(o, "NUMERO_LOJA")); return Refuse(o); });
        rt.Add(Cadastro, "UpdateAutorizado", r => Save(r.Obj));
        rt.Add(Cadastro, "UpdateMensagemLordafenAutorizado", r =>
        {
            var row = Stored(r.Obj);
            if (row == null) return new JsonObject();
            row.Obj["MENSAGEM_LORDAFEN"] = J.Str(r.Obj, "MENSAGEM_LORDAFEN") ?? "";
            s.Update(row.Id, row.Obj);
            return Refuse(row.Obj);
        });
        rt.Add(Cadastro, "DeleteAutorizado", r => Stored(r.Obj) is Row row && s.Delete(row.Id));
        rt.Add(Cadastro, "ExcluirAutorizado", r => Stored(r.Obj) is Row row && s.Delete(row.Id) ? Refuse(row.Obj) : new JsonObject());
        // The company's stores: every record of that CNPJ.
        rt.Add(Cadastro, "GetFiliais", r => J.Arr(All().Where(x => J.Same(x.Obj, "CPF_CNPJ", Cnpj(r.Obj) ?? "")).Select(x => Refuse(x.Obj))));
        // A reseller's clients: the records that name its CNPJ as the one that unlocked them (each refused).
        rt.Add(Cadastro, "GetClientesRevenda", r => J.Arr(All().Where(x => J.Same(x.Obj, "DESBLOQUEADO_PELO_CNPJ", J.Str(r.Obj, "DESBLOQUEADO_PELO_CNPJ") ?? "")).Select(x => Refuse(x.Obj))));

        // Looked up by CNPJ (the caller sends the CNPJ as serial too).
        rt.Add(ApiExample, "GetAutorizado", r =>
            All().LastOrDefault(x => J.Same(x.Obj, "SERIAL_APARELHO", J.Str(r.Obj, "SERIAL_APARELHO") ?? ""))?.Obj is JsonObject bySerial ? Refuse(bySerial)
            : All().Where(x => J.Same(x.Obj, "CPF_CNPJ", Cnpj(r.Obj) ?? "")).OrderBy(x => J.Same(x.Obj, "NUMERO_LOJA", J.Str(r.Obj, "NUMERO_LOJA")) ? 1 : 0)
                   .LastOrDefault()?.Obj is JsonObject byCnpj ? Refuse(byCnpj) : new JsonObject());

        // Older client (Services/Autorizado/AutorizadoRepository.cs, not built): GetAll(url, "['serial', 0|1]"),
        // Save(url, record) -> int, GetHoraLocal(url, "0").
        rt.AddHost(OldApi, r =>
        {
            var m = Regex.Match(r.Text + " " + Uri.UnescapeDataString(r.Http.Request.QueryString.Value ?? ""), @"\[\s*'([^']*)'\s*,\s*([01])\s*\]");
            if (m.Success) return Get(new JsonObject { ["SERIAL_APARELHO"] = m.Groups[1].Value, ["ATIVO"] = m.Groups[2].Value == "1" });
            if (r.Obj.Count > 0) { Save(r.Obj); return 1; }
            return DateTime.Now;
        });

        // Resellers (TAB_REVENDA, keyed by ID), found by the CNPJ's digits (formatted or not) or by name; {} when none is.
        if (Todas().Count == 0)
            foreach (var o in Lookups.Load("revendas.json")[Revendas].AsArray())
                s.Insert(Revendas, J.Clone(o.AsObject()));
        JsonObject Revenda(Row x) { var o = J.Clone(x.Obj); o.Remove("Id"); o["ID"] = x.Id; return o; }
        string Digitos(string t) => new string((t ?? "").Where(char.IsDigit).ToArray());
        List<Row> Todas() => s.Query(Revendas, anyTenant: true);
        Row DaRevenda(Req r) => s.ById(J.Str(r.Obj, "ID")) is Row x && x.Entity == Revendas ? x : null;
        rt.Add(LoginApi, "GetAllRevenda", r => J.Arr(Todas().Select(Revenda)));
        rt.Add(LoginApi, "GetRevendaByCNPJ", r =>
            Todas().FirstOrDefault(x => Digitos(J.Str(x.Obj, "CPF_CNPJ")) is string d && d != "" && d == Digitos(r.Q("CNPJ"))) is Row x ? Revenda(x) : new JsonObject());
        rt.Add(LoginApi, "GetRevenda", r => Todas().FirstOrDefault(x => J.Same(x.Obj, "NOME", r.Q("NOME_REVENDA") ?? "")) is Row x ? Revenda(x) : new JsonObject());
        rt.Add(LoginApi, "IncluirRevenda", r => { s.Insert(Revendas, J.Clone(r.Obj)); return true; });
        rt.Add(LoginApi, "UpdateRevenda", r => DaRevenda(r) is Row x && s.Update(x.Id, J.Clone(r.Obj)));
        rt.Add(LoginApi, "DeleteRevenda", r => DaRevenda(r) is Row x && s.Delete(x.Id));

        // Site logins and CNPJ authorisations: never valid, never granted.
        rt.Add(WebService, "LoginExiste", r => new JsonObject());
        rt.Add(WebService, "InsertLogin", r => { var o = J.Clone(r.Obj); o["Id"] = ""; o["erro"] = "login recusado"; return o; });
        rt.Add(WebService, "UpdateLogin", r => false);
        rt.Add(WebService, "ExisteCnpjAutorizados", r => false);
        rt.Add(WebService, "InsertCnpjAutorizados", r => { var o = J.Clone(r.Obj); o["Id"] = "erro"; return o; });

        // The server clock and the licence price list.
        rt.Add(Cobranca, "PegaHoraLocal", r => DateTime.Now);
        var prices = Lookups.Load("precos.json");
        rt.Add(Cobranca, "GetPrecos", r => prices[(r.Q("APLICATIVO") ?? "").ToUpperInvariant()] is JsonObject p ? J.Clone(p) : new JsonObject());
    }
}
