// Stand-in for the app's backend (not reachable here): the report reads of Relatórios e Zeramentos,
// answered from the stored rows as the report builders (DatabaseRelatorios.Monta_*) expect them:
// the store's rows between DATA_INICIO and DATA_FINAL, one row per day and kind with its amounts
// summed and QTE_TIPO_OPERACAO counting the records; the last closing (RZ); the plates read by photo;
// the RPS recovery.
using System.Text.Json.Nodes;

namespace Servers.Backend;

public static class Relatorios
{
    static readonly string[] Valores = { "A_RECEBER", "SERVICOS", "ESTADIA", "DINHEIRO", "CHEQUE", "SEM_PARAR", "CONECT_CAR", "CARTAO",
                                         "CORTESIA", "CONVENIO", "ACRESCIMO", "DESCONTO", "DESCONTO_PROMO", "TOTAL_PERIODO_UTILIZADO", "QTE_SERVICO", "TOTAL_SERVICO", "EVENTO" };

    public static void Map(Router rt, Store s)
    {
        List<JsonObject> NoIntervalo(string entity, string date, Req r)
        {
            DateTime de = (J.Date(r.Obj, "DATA_INICIO") ?? DateTime.MinValue).Date, ate = (J.Date(r.Obj, "DATA_FINAL") ?? DateTime.Now).Date.AddDays(1);
            return s.Query(entity, r.Ident, r.Loja).Select(x => x.Obj)
                    .Where(o => J.Date(o, date) is DateTime d && d >= de && d < ate).OrderBy(o => J.Date(o, date)).ToList();
        }
        // One row per day and key: the first record's fields, the amounts summed, cash net of change.
        JsonArray Agrupa(IEnumerable<JsonObject> rows, string date, params string[] chaves) => J.Arr(rows
            .GroupBy(o => J.Date(o, date).Value.Date.ToString("s") + "|" + string.Join("|", chaves.Select(k => J.Str(o, k))))
            .Select(g =>
            {
                var linha = J.Clone(g.First());
                foreach (var v in Valores.Where(v => g.Any(o => o.ContainsKey(v))))
                    linha[v] = g.Sum(o => J.Dec(o, v) - (v == "DINHEIRO" ? J.Dec(o, "TROCO") : 0));
                linha["TROCO"] = 0;
                linha["QTE_TIPO_OPERACAO"] = g.Count();
                linha["TOTAL"] = g.Sum(o => J.Dec(o, "DINHEIRO") - J.Dec(o, "TROCO") + J.Dec(o, "CHEQUE") + J.Dec(o, "CARTAO") + J.Dec(o, "CONECT_CAR") + J.Dec(o, "SEM_PARAR"));
                return linha;
            }));

        // COD_PROG: the report's code; 21–29 are the day reports 1–9 over the period, 90 the closing's cash.
        rt.Add(Special.ParkServer, "ListaRelatorio", r =>
        {
            int cod = J.Int(r.Obj, "COD_PROG");
            cod = cod == 90 ? 1 : cod > 20 && cod < 30 ? cod - 20 : cod;
            var caixa = NoIntervalo("TAB_CAIXA", "DATA_MOVIMENTO", r);
            string placa = J.Str(r.Obj, "PLACA");
            return cod switch
            {
                1 => Agrupa(caixa, "DATA_MOVIMENTO", "TIPO_OPERACAO"),
                2 => Agrupa(NoIntervalo("TAB_SERVICOS_VENDIDOS", "DATA_SERVICO", r), "DATA_SERVICO", "CODIGO_SERVICO"),
                3 => Agrupa(caixa, "DATA_MOVIMENTO", "OPERADOR", "TIPO_OPERACAO"),
                4 => Agrupa(caixa.Where(o => J.Int(o, "TABELA_COBRADA") > 0), "DATA_MOVIMENTO", "TABELA_COBRADA"),
                5 => J.Arr(NoIntervalo("TAB_RPS", "DATA_RPS", r)),
                6 => Agrupa(caixa.Where(o => J.Dec(o, "CARTAO") != 0), "DATA_MOVIMENTO", "COD_CARTAO"),
                7 => Agrupa(caixa.Where(o => J.Dec(o, "CONVENIO") != 0 || J.Int(o, "TIPO_OPERACAO") == 8), "DATA_MOVIMENTO", "COD_CONVENIO"),
                9 => Agrupa(caixa.Where(o => J.Int(o, "TIPO_OPERACAO") == 4), "DATA_MOVIMENTO", "COD_EVENTO"),
                // 40: one plate's movements; "XXX" (41) asks for every car's movement of the range
                // (operations below 30: the float, payouts and receipts are no cars).
                _ => J.Arr(caixa.Where(o => placa == "XXX" ? J.Int(o, "TIPO_OPERACAO") < 30 : J.Same(o, "PLACA", placa))),
            };
        });
        // The last closing: SETA_RZ keeps one TAB_RZ row (number, last day closed) per closing.
        rt.Add(Special.ParkServer, "GetLastRZ", r =>
            s.Query("TAB_RZ", r.Ident, r.Loja).Select(x => x.Obj).OrderBy(o => J.Int(o, "RZ")).LastOrDefault() ?? new JsonObject { ["RZ"] = 0 });
        rt.Add(Crud.ParkingApi, "ListaLOG", r => J.Arr(NoIntervalo("TAB_ALPR", "DATA", r)));
        // The RPS of the range are marked as not yet turned into XML/NFS-e again.
        rt.Add(Special.NfseApi, "RECUPERA_RPS", r =>
        {
            var de = (J.Date(r.Obj, "DATA_INICIO") ?? DateTime.MinValue).Date;
            var ate = (J.Date(r.Obj, "DATA_FINAL") ?? DateTime.Now).Date.AddDays(1);
            int n = 0;
            foreach (var row in s.Query("TAB_RPS", r.Ident, r.Loja).Where(x => J.Date(x.Obj, "DATA_RPS") is DateTime d && d >= de && d < ate))
            {
                row.Obj["GERADO"] = 0;
                s.Update(row.Id, row.Obj);
                n++;
            }
            return n;
        });
    }
}
