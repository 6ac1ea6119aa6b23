// Stand-in for the app's backend and outside services (not reachable here): backend endpoints that
// do more than plain CRUD, each answered from the stored rows as its caller in the app expects
// (yard list and counts, lookups without a tenant, cash balance and closing, daily counters,
// purges, the "server being updated" check and the version record).
using System.Text.Json.Nodes;

namespace Servers.Backend;

public static class Special
{
    public const string CloudApi = "cloud-api.example", NfseApi = "nfse-api.example", ApiServidor = "api-servidor.example",
                        CaixaNuvem = "caixa-nuvem.example", ParkServer = "parkserver.example", ServidorNuvem = "servidor-nuvem.example",
                        Atualizacao = "atualizacao.example", Files = "files.parking.example";
    static readonly string[] Fotos = { "FOTO_1", "FOTO_2", "FOTO_3", "FOTO_4" };

    public static void Map(Router rt, Store s, string dataDir)
    {
        const string PA = Crud.ParkingApi, PK = Crud.ParkApi, AP = Crud.ApiParking;
        List<JsonObject> Rows(string entity, Req r) => s.Query(entity, r.Ident, r.Loja).Select(x => x.Obj).ToList();
        List<JsonObject> AnyTenant(string entity) => s.Query(entity, anyTenant: true).Select(x => x.Obj).ToList();

        // ---- Server status (called before every DatabaseHelper call) and versions.
        rt.Add(Atualizacao, "Get", r => new JsonObject
        {
            ["ATUALIZAR_ISATMOB"] = 0, ["ATUALIZAR_IRESTMOB"] = 0, ["ATUALIZAR_IEST"] = 0,
            ["ATUALIZAR_INFSE"] = 0, ["ATUALIZAR_IRESERVA"] = 0, ["erro"] = "lordafen",
        });
        rt.Add(Atualizacao, "GetVersoes", r =>
        {
            var v = new JsonObject();
            foreach (var app in new[] { "ISATMOB", "IRESTMOB", "IPARK", "INFSE", "INFE", "IRESERVA", "APP1", "APP2", "APP3", "APP4", "APP5" })
                v["VERSAO_" + app] = "1.0";                    // the app's own version is "1.0": nothing newer
            v["erro"] = "lordafen";
            return v;
        });

        // ---- Yard (TAB_ENTRADA rows are the cars parked; DeleteEntrada at exit removes them).
        List<JsonObject> Yard(Req r)
        {
            var rows = Rows("TAB_ENTRADA", r);
            if (J.Int(r.Obj, "COM_FOTO") != 1)
                foreach (var o in rows) foreach (var f in Fotos) if (o.ContainsKey(f)) o[f] = "";
            return J.Int(r.Obj, "ORDENAR_PLACA") == 1
                ? rows.OrderBy(o => J.Str(o, "PLACA") ?? "", StringComparer.OrdinalIgnoreCase).ToList()
                : rows.OrderBy(o => J.Int(o, "SEQUENCIAL_ENTRADA")).ThenBy(o => J.Date(o, "DATA_ENTRADA")).ToList();
        }
        rt.Add(PA, "GetAllEntrada", r => J.Arr(Yard(r)));
        rt.Add(PA, "GetAllEntradaPaginada", r => J.Arr(Yard(r).Skip(Math.Max(0, J.Int(r.Obj, "SQL_OFFSET"))).Take(Math.Max(0, J.Int(r.Obj, "SQL_FETCH")))));
        rt.Add(PA, "GetCountAllEntrada", r => Rows("TAB_ENTRADA", r).Count);
        rt.Add(PA, "GetEntrada", r => (JsonNode)s.ById(r.Q("ID") ?? "")?.Obj ?? new JsonObject());
        rt.Add(PA, "GetEntradaPlacaSequencial", r =>
        {
            string placa = J.Str(r.Obj, "PLACA"); int seq = J.Int(r.Obj, "SEQUENCIAL_ENTRADA");
            return Rows("TAB_ENTRADA", r).LastOrDefault(o => (!string.IsNullOrWhiteSpace(placa) && J.Same(o, "PLACA", placa))
                                                          || (seq > 0 && J.Int(o, "SEQUENCIAL_ENTRADA") == seq)) ?? new JsonObject();
        });
        rt.Add(PA, "VerificaEstacionado", r => AnyTenant("TAB_ENTRADA").Any(o => J.Same(o, "PLACA", r.Q("PLACA") ?? "")));
        rt.Add(PA, "Pega_Qtos_Carros_Mensalista_Estacionados", r => Rows("TAB_ENTRADA", r).Count(o => J.Same(o, "CPF_CNPJ_MENSALISTA", J.Str(r.Obj, "CPF_CNPJ"))));
        rt.Add(PA, "PegaQteCarrosNaSala", r => Rows("TAB_ENTRADA", r).Count(o => J.Int(o, "COD_SALA") == J.Int(r.Obj, "COD_SALA")));
        rt.Add(PA, "GetEntradaServico", r => J.Arr(AnyTenant("TAB_ENTRADA_SERVICOS").Where(o => J.Same(o, "ID_TAB_ENTRADA", r.Q("Id") ?? ""))));
        // Car history by plate, any store (the call carries no tenant): the latest.
        rt.Add(Crud.Cadastro, "GetCarroCliente", r => AnyTenant("TAB_CARROS_CLIENTES").LastOrDefault(o => J.Same(o, "PLACA", r.Q("PLACA") ?? "")) ?? new JsonObject());

        // ---- Daily counters: the store's row of that day.
        rt.Add(PA, "GetOcorrencia", r =>
        {
            var day = (J.Date(r.Obj, "DATA_OCORRENCIA") ?? DateTime.Now).Date;
            return Rows("TAB_OCORRENCIAS", r).LastOrDefault(o => J.Date(o, "DATA_OCORRENCIA")?.Date == day) ?? new JsonObject();
        });

        // ---- Client records seen by a reseller: GetEmailClienteRPS?CNPJ=<client>.
        rt.Add(AP, "GetEmailClienteRPS", r =>
            s.Query("TAB_CLIENTE_RPS", anyTenant: true).FirstOrDefault(x => x.Ident == (r.Q("CNPJ") ?? "").Trim())?.Obj ?? new JsonObject());

        // ---- Monthly payments made in [DATA_INICIO, DATA_FINAL].
        Handler Paid(string entity) => r =>
        {
            DateTime from = (J.Date(r.Obj, "DATA_INICIO") ?? DateTime.MinValue).Date, to = (J.Date(r.Obj, "DATA_FINAL") ?? DateTime.MaxValue.AddDays(-1)).Date.AddDays(1);
            return J.Arr(Rows(entity, r).Where(o => J.Date(o, "DATA_PAGAMENTO") is DateTime d && d >= from && d < to));
        };
        rt.Add(PK, "Pega_Mensalidade_Paga", Paid("TAB_MENSALIDADE_PAGA"));
        rt.Add(PK, "Pega_Mensalidade_Sala_Paga", Paid("TAB_MENSAL_SALA_PAGA"));

        // ---- Cash. Movements not yet closed have RZ 0; SETA_RZ closes them.
        List<JsonObject> Open(Req r) => Rows("TAB_CAIXA", r).Where(o => J.Int(o, "RZ") == 0).OrderBy(o => J.Date(o, "DATA_MOVIMENTO")).ToList();
        rt.Add(ApiServidor, "ListaCaixa", r =>
        {
            var until = (J.Date(r.Obj, "DATA_FINAL") ?? DateTime.Now).Date.AddDays(1);
            return J.Arr(Open(r).Where(o => (J.Date(o, "DATA_MOVIMENTO") ?? DateTime.MinValue) < until));
        });
        rt.Add(CaixaNuvem, "SaldoCaixa", r =>
        {
            var open = Open(r);
            return new JsonObject
            {
                ["IDENTIFICADOR"] = r.Ident, ["NUMERO_LOJA"] = r.Loja ?? 0, ["DATA_MOVIMENTO"] = J.Now(),
                ["DINHEIRO"] = open.Sum(o => J.Dec(o, "DINHEIRO") - J.Dec(o, "TROCO")),
                ["CHEQUE"] = open.Sum(o => J.Dec(o, "CHEQUE")),
            };
        });
        rt.Add(ParkServer, "SETA_RZ", r =>
        {
            var until = (J.Date(r.Obj, "DATA_FINAL") ?? DateTime.Now).Date.AddDays(1);
            bool Closing(JsonObject o, string date) => J.Int(o, "RZ") == 0 && (J.Date(o, date) ?? DateTime.MinValue) < until;
            if (J.Int(r.Obj, "EXECUTAR_FECHAMENTO") != 1) return J.Arr(Open(r).Where(o => Closing(o, "DATA_MOVIMENTO")));
            int rz = Rows("TAB_CAIXA", r).Select(o => J.Int(o, "RZ")).DefaultIfEmpty(0).Max() + 1;
            var closed = new List<JsonObject>();
            foreach (var (entity, date) in new[] { ("TAB_CAIXA", "DATA_MOVIMENTO"), ("TAB_SERVICOS_VENDIDOS", "DATA_SERVICO"), ("TAB_OCORRENCIAS", "DATA_OCORRENCIA") })
                foreach (var row in s.Query(entity, r.Ident, r.Loja).Where(x => Closing(x.Obj, date)))
                {
                    row.Obj["RZ"] = rz;
                    s.Update(row.Id, row.Obj);
                    if (entity == "TAB_CAIXA") closed.Add(row.Obj);
                }
            s.Insert("TAB_RZ", new JsonObject { ["IDENTIFICADOR"] = r.Ident, ["NUMERO_LOJA"] = r.Loja, ["RZ"] = rz, ["DATA"] = J.DateTimeString(until.AddDays(-1)) });
            return J.Arr(closed);
        });
        // Damage photos: the store's movements of that plate on that day, with their photos.
        rt.Add(ServidorNuvem, "ListaHistoricoFotoNaData", r =>
        {
            var day = (J.Date(r.Obj, "DATA_INICIO") ?? DateTime.Now).Date;
            return J.Arr(Rows("TAB_CAIXA", r).Where(o => J.Same(o, "PLACA", J.Str(r.Obj, "PLACA"))
                         && (J.Date(o, "DATA_MOVIMENTO")?.Date == day || J.Date(o, "DATA_ENTRADA")?.Date == day)));
        });

        // ---- Pending RPS (not yet turned into NFS-e), oldest first.
        rt.Add(NfseApi, "GET_COUNT_RPS", r => J.Arr(Rows("TAB_RPS", r).Where(o => J.Int(o, "GERADO") == 0).OrderBy(o => J.Date(o, "DATA_RPS"))));

        // ---- Purges. Both answer List<TAB_CAIXA>, which the app ignores.
        rt.Add(CloudApi, "ZERA_MOV_MAIS_6_MESES", r =>
        {
            var limit = DateTime.Now.AddMonths(-6);
            foreach (var row in s.Query("TAB_CAIXA", r.Ident, r.Loja).Where(x => J.Date(x.Obj, "DATA_MOVIMENTO") < limit)) s.Delete(row.Id);
            return new JsonArray();
        });
        // COD_PROG 99 = the account is being deleted: wipe the store's rows (not the licence record).
        // COD_PROG 8 (after a database import) changes nothing here.
        rt.Add(AP, "APAGA_TUDO", r =>
        {
            if (J.Int(r.Obj, "COD_PROG") == 99) s.DeleteTenant(r.Ident, r.Loja, Licence.Entities);
            return new JsonArray();
        });

        // ---- Database file download (files.parking.example/UPLOADS/SQLITE/<name>): served from
        // <data>/files/ when such a file was put there, else 404.
        rt.AddHost(Files, r =>
        {
            var root = Path.GetFullPath(Path.Combine(dataDir, "files"));
            var file = Path.GetFullPath(Path.Combine(root, r.Path));
            return file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file)
                ? new Reply(200, null, "application/octet-stream", File.ReadAllBytes(file))
                : new Reply(404, "{\"erro\":\"no such file\"}");
        });
    }
}
