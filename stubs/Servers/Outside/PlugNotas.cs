// Stand-in for the app's backend and outside services (not reachable here): PlugNotas NFS-e
// (Helpers/TecnoSpeedHelper.cs), on the production and sandbox hosts, header x-api-key:
//   POST /nfse ([TECNO_GERA_RPS]) -> {documents:[{id}], message, protocol}
//   GET  /nfse/consultar/{id}     -> [{id, situacao, numeroNfse, serie, lote, autorizacao, pdf, xml...}]
// A request without the key is refused (401). Every note of the batch is checked for the fields a
// service note needs; a missing one refuses the batch (400) with its message. Accepted notes are
// numbered per provider (CNPJ), one batch number per request, kept in the Store (entity
// PLUGNOTAS_NFSE) and authorised at once.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Servers.Outside;

public static class PlugNotas
{
    public static readonly string[] Hosts = { "api.plugnotas.com.br", "api.sandbox.plugnotas.com.br" };
    const string Entity = "PLUGNOTAS_NFSE";

    public static void Map(Router rt, Store s)
    {
        foreach (var h in Hosts) rt.AddHost(h, r => Handle(r, s));
    }

    static readonly JsonSerializerOptions Texto = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static Reply Erro(int status, string message) =>
        new(status, new JsonObject { ["message"] = message }.ToJsonString(Texto));

    static object Handle(Req r, Store s)
    {
        if (!r.Http.Request.Headers.ContainsKey("x-api-key")) return Erro(401, "Token (x-api-key) não informado");
        string method = r.Http.Request.Method;
        if (method == "POST" && r.Path == "nfse") return Envia(r, s);
        if (method == "GET" && r.Path.StartsWith("nfse/consultar/")) return Consulta(r, s, r.Path.Substring("nfse/consultar/".Length));
        return Erro(404, $"Recurso não encontrado: {method} /{r.Path}");
    }

    /// <summary>The first required field that is missing from a note, else null.</summary>
    static string Falta(JsonObject nota)
    {
        JsonObject Obj(JsonObject o, string name) => J.Get(o, name) as JsonObject;
        var prestador = Obj(nota, "prestador");
        var servico = Obj(nota, "servico");
        var campos = new (string nome, string valor)[]
        {
            ("prestador.cpfCnpj", J.Str(prestador, "cpfCnpj")),
            ("prestador.razaoSocial", J.Str(prestador, "razaoSocial")),
            ("prestador.inscricaoMunicipal", J.Str(prestador, "inscricaoMunicipal")),
            ("prestador.endereco.codigoCidade", J.Str(Obj(prestador, "endereco"), "codigoCidade")),
            ("servico.codigo", J.Str(servico, "codigo")),
            ("servico.discriminacao", J.Str(servico, "discriminacao")),
        };
        foreach (var (nome, valor) in campos)
            if (string.IsNullOrWhiteSpace(valor)) return nome;
        if (J.Dec(Obj(servico, "valor"), "servico") <= 0) return "servico.valor.servico";
        string tomador = J.Str(Obj(nota, "tomador"), "cpfCnpj");
        if (!string.IsNullOrEmpty(tomador) && !(tomador.All(char.IsDigit) && (tomador.Length == 11 || tomador.Length == 14))) return "tomador.cpfCnpj";
        return null;
    }

    static object Envia(Req r, Store s)
    {
        if (r.Body is not JsonArray lote || lote.Count == 0 || lote.Any(n => n is not JsonObject))
            return Erro(400, "O corpo deve ser uma lista de notas");
        for (int i = 0; i < lote.Count; i++)
            if (Falta((JsonObject)lote[i]) is string campo)
                return Erro(400, $"Nota {i + 1} recusada: campo obrigatório não informado ou inválido: {campo}");

        var documentos = new JsonArray();
        var numerosLote = new Dictionary<string, int>();
        foreach (JsonObject nota in lote)
        {
            string cnpj = J.Str(J.Get(nota, "prestador") as JsonObject, "cpfCnpj").Trim();
            var anteriores = s.Query(Entity, cnpj, anyTenant: false);
            if (!numerosLote.TryGetValue(cnpj, out int numeroLote))
                numerosLote[cnpj] = numeroLote = anteriores.Select(x => J.Int(x.Obj, "lote")).DefaultIfEmpty(0).Max() + 1;
            var guardada = s.Insert(Entity, new JsonObject
            {
                ["host"] = r.Host,
                ["nota"] = nota.DeepClone(),
                ["numeroNfse"] = anteriores.Count + 1,
                ["lote"] = numeroLote,
                ["emissao"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
            }, cnpj);
            documentos.Add(new JsonObject { ["id"] = J.Str(guardada, "Id") });
        }
        return new JsonObject { ["documents"] = documentos, ["message"] = "Nota(s) recebida(s) para processamento", ["protocol"] = Guid.NewGuid().ToString() };
    }

    static object Consulta(Req r, Store s, string id)
    {
        var row = s.ById(id);
        if (row == null || row.Entity != Entity) return Erro(404, "Nota não encontrada: " + id);
        var o = row.Obj;
        var nota = J.Get(o, "nota") as JsonObject;
        string link = $"https://{J.Str(o, "host")}/nfse/";
        return new JsonArray(new JsonObject
        {
            ["id"] = row.Id,
            ["emissao"] = J.Str(o, "emissao"),
            ["tipoAutorizacao"] = "WEBSERVICE",
            ["situacao"] = "CONCLUIDO",
            ["prestador"] = row.Ident,
            ["tomador"] = J.Str(J.Get(nota, "tomador") as JsonObject, "cpfCnpj"),
            ["valorServico"] = J.Dec(J.Get(J.Get(nota, "servico") as JsonObject, "valor") as JsonObject, "servico"),
            ["numeroNfse"] = J.Int(o, "numeroNfse"),
            ["serie"] = "1",
            ["lote"] = J.Int(o, "lote"),
            ["codigoVerificacao"] = row.Id.Replace("-", "").Substring(0, 8).ToUpperInvariant(),
            ["autorizacao"] = J.Str(o, "emissao"),
            ["mensagem"] = "Nota autorizada",
            ["pdf"] = link + "pdf/" + row.Id,
            ["xml"] = link + "xml/" + row.Id,
        });
    }
}
