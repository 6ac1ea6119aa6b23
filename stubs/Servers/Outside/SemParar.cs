// Stand-in for the app's backend and outside services (not reachable here): SemParar toll-tag
// payments (Helpers/SemPararHelper.cs). POST .../aucloud/v1/estacione/informatizado/
// {autoriza|recebe|confirma} with headers x-api-key, codigoEstabelecimento, hash, answered from
// its own records: the tags registered by plate (POST .../tag {placaVeiculo, sticker, cpfCliente,
// celular, saldo}, as the toll-tag company registers a customer), the tokens it gave, and the
// transactions of each establishment (by NSU; a repeated NSU is answered with code 63). A refusal
// is a reply with codigoRetorno other than 0 and the reason in descricaoAnalise. The store's
// SemParar settings row (servidor.example/*SemParar) is in Backend/Crud.cs.
using System.Text.Json.Nodes;

namespace Servers.Outside;

public static class SemParar
{
    public const string Host = "homolog.apisemparar.com.br";
    const string Base = "aucloud/v1/estacione/informatizado/";

    public static void Map(Router rt, Store s)
    {
        List<Row> Rows(string entity) => s.Query(entity, anyTenant: true);
        string Estab(Req r) => r.Http.Request.Headers["codigoEstabelecimento"].ToString();
        Row Tag(string placa) => Rows("SEMPARAR_TAG").LastOrDefault(x => J.Same(x.Obj, "placaVeiculo", placa));
        JsonObject Answer(JsonObject dados) => new()
        {
            ["dados"] = dados,
            ["status"] = new JsonObject { ["codigoRetorno"] = J.Int(dados, "codigoRetorno"), ["mensagem"] = J.Str(dados, "descricaoAnalise") },
        };
        JsonObject Refuse(int code, string why) => Answer(new JsonObject
        {
            ["codigoRetorno"] = code, ["resultadoAnalise"] = 1, ["descricaoAnalise"] = why, ["dataProcessamento"] = J.Now(),
        });
        string Digits(int n) => string.Concat(Enumerable.Range(0, n).Select(_ => (char)('0' + Random.Shared.Next(10))));

        rt.Add(Host, Base + "tag", r => s.Insert("SEMPARAR_TAG", J.Clone(r.Obj), "", 0));

        rt.Add(Host, Base + "autoriza", r =>
        {
            var tag = Tag(J.Str(r.Obj, "placaVeiculo"));
            if (tag == null) return Refuse(14, "Placa sem TAG SemParar");
            var token = s.Insert("SEMPARAR_TOKEN", new JsonObject
            {
                ["token"] = Digits(8), ["placaVeiculo"] = J.Str(tag.Obj, "placaVeiculo"), ["sticker"] = J.Str(tag.Obj, "sticker"), ["estabelecimento"] = Estab(r),
            }, "", 0);
            return Answer(new JsonObject
            {
                ["codigoRetorno"] = 0, ["resultadoAnalise"] = 0, ["descricaoAnalise"] = "Autorizado", ["dataProcessamento"] = J.Now(),
                ["token"] = J.Str(token, "token"), ["placaVeiculo"] = J.Str(tag.Obj, "placaVeiculo"), ["sticker"] = J.Str(tag.Obj, "sticker"),
                ["cpfCliente"] = J.Str(tag.Obj, "cpfCliente"), ["codigoEstabelecimento"] = int.TryParse(Estab(r), out var e) ? e : 0,
                ["celular"] = J.Str(tag.Obj, "celular"), ["valorSaldoLimiteDisponivel"] = J.Int(tag.Obj, "saldo"),
            });
        });

        rt.Add(Host, Base + "recebe", r =>
        {
            string placa = J.Str(r.Obj, "placaVeiculo"), nsu = J.Str(r.Obj, "cdNSU");
            var tag = Tag(placa);
            bool tokenOk = Rows("SEMPARAR_TOKEN").Any(x => J.Same(x.Obj, "token", J.Str(r.Obj, "token")) && J.Same(x.Obj, "placaVeiculo", placa)
                                                          && J.Same(x.Obj, "sticker", J.Str(r.Obj, "sticker")) && J.Same(x.Obj, "estabelecimento", Estab(r)));
            if (tag == null || !tokenOk) return Refuse(14, "Token ou TAG inválido");
            if (Rows("SEMPARAR_TRANSACAO").Any(x => J.Same(x.Obj, "estabelecimento", Estab(r)) && J.Same(x.Obj, "cdNSU", nsu)))
                return Refuse(63, "Transação Duplicada");
            decimal valor = J.Dec(r.Obj, "valorTransacao");
            if (valor <= 0 || valor > J.Dec(tag.Obj, "saldo")) return Refuse(51, "Valor acima do saldo disponível");
            var t = J.Clone(r.Obj);
            t["estabelecimento"] = Estab(r); t["transactionID"] = Digits(12); t["confirmada"] = false; t["cpfCnpj"] = J.Str(tag.Obj, "cpfCliente");
            s.Insert("SEMPARAR_TRANSACAO", t, "", 0);
            return Answer(new JsonObject
            {
                ["codigoRetorno"] = 0, ["resultadoAnalise"] = 0, ["descricaoAnalise"] = "Aprovada", ["dataProcessamento"] = J.Now(),
                ["codigoEstabelecimento"] = Estab(r), ["meioPagamento"] = "TAG", ["bandeira"] = "SEMPARAR",
                ["valorTransacao"] = (int)(valor * 100), ["transactionID"] = J.Str(t, "transactionID"), ["placaVeiculo"] = placa, ["cpfCnpj"] = J.Str(t, "cpfCnpj"),
            });
        });

        // Confirming debits the tag's balance; a transaction is confirmed once.
        rt.Add(Host, Base + "confirma", r =>
        {
            var t = Rows("SEMPARAR_TRANSACAO").FirstOrDefault(x => J.Same(x.Obj, "transactionID", J.Str(r.Obj, "transactionID")) && J.Same(x.Obj, "estabelecimento", Estab(r)));
            if (t == null || J.Bool(t.Obj, "confirmada")) return Refuse(56, "Transação não encontrada");
            var tag = Tag(J.Str(t.Obj, "placaVeiculo"));
            tag.Obj["saldo"] = J.Dec(tag.Obj, "saldo") - J.Dec(t.Obj, "valorTransacao");
            s.Update(tag.Id, tag.Obj, "", 0);
            t.Obj["confirmada"] = true;
            s.Update(t.Id, t.Obj, "", 0);
            return Answer(new JsonObject
            {
                ["codigoRetorno"] = 0, ["resultadoAnalise"] = 0, ["descricaoAnalise"] = "Confirmada", ["dataProcessamento"] = J.Now(),
                ["transactionID"] = J.Str(t.Obj, "transactionID"), ["cpfCnpj"] = J.Str(t.Obj, "cpfCnpj"), ["sticker"] = J.Str(t.Obj, "sticker"),
            });
        });
    }
}
