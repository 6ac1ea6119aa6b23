// Stand-in for the app's backend and outside services (not reachable here): the generic,
// table-driven CRUD endpoints of the app's backend. Each family is one entity (model) stored as
// JSON rows scoped by IDENTIFICADOR + NUMERO_LOJA from the request body:
//   GetAll<X> -> List of the tenant's rows          Get<X> -> the row whose key field matches
//   Insert<X> -> the stored row with a new "Id"     Update<X> / Delete<X> -> by "Id", bool
//   DeleteAll<X> -> the tenant's rows, bool
// Singleton families (one row per store) answer GetAll<X>/Get<X> with one object.
// "Not found" is always an object with empty keys ({}), never JSON null.
// Endpoints that do more than this are in Special.cs, Lookups.cs and Licence.cs.
using System.Text.Json.Nodes;

namespace Servers.Backend;

public static class Ops
{
    static IEnumerable<JsonObject> Rows(Store s, string entity, Req r) => s.Query(entity, r.Ident, r.Loja).Select(x => x.Obj);

    /// <summary>A field of the request: query string first, then the body.</summary>
    public static string Arg(Req r, string name) => r.Q(name) ?? J.Str(r.Obj, name);

    public static Handler List(Store s, string entity) => r => J.Arr(Rows(s, entity, r));

    /// <summary>Rows whose field equals the request's field (reqField defaults to the same name).</summary>
    public static Handler ListBy(Store s, string entity, string field, string reqField = null) =>
        r => J.Arr(Rows(s, entity, r).Where(o => J.Same(o, field, Arg(r, reqField ?? field))));

    public static Handler Count(Store s, string entity, string field = null, string reqField = null) =>
        r => Rows(s, entity, r).Count(o => field == null || J.Same(o, field, Arg(r, reqField ?? field)));

    /// <summary>The latest row whose key fields all equal the request's, else {}.</summary>
    public static Handler One(Store s, string entity, params string[] keys) =>
        r => Rows(s, entity, r).LastOrDefault(o => keys.All(k => J.Same(o, k, Arg(r, k)))) ?? new JsonObject();

    /// <summary>The store's one row, else {}.</summary>
    public static Handler Single(Store s, string entity) => r => Rows(s, entity, r).FirstOrDefault() ?? new JsonObject();

    public static Handler Insert(Store s, string entity, bool answerBool = false) => r =>
    {
        var row = s.Insert(entity, J.Clone(r.Obj));
        return answerBool ? true : row;
    };

    public static Handler Update(Store s, bool answerRow = false) => r =>
    {
        var obj = J.Clone(r.Obj);
        bool ok = s.Update(J.Str(obj, "Id"), obj);
        return answerRow ? (ok ? obj : new JsonObject()) : ok;
    };

    public static Handler Delete(Store s) => r => s.Delete(J.Str(r.Obj, "Id"));

    /// <summary>Deletes the tenant's rows (only those whose field matches, when given); true.</summary>
    public static Handler DeleteAll(Store s, string entity, string field = null, string reqField = null) => r =>
    {
        if (field == null) s.DeleteAll(entity, r.Ident, r.Loja);
        else foreach (var row in s.Query(entity, r.Ident, r.Loja).Where(x => J.Same(x.Obj, field, Arg(r, reqField ?? field)))) s.Delete(row.Id);
        return true;
    };
}

public static class Crud
{
    public const string ParkingApi = "parking-api.example", ParkApi = "parkapi.example", ApiParking = "api.parking.example",
                        Servidor = "servidor.example", Notas = "notas.example", Cadastro = "cadastro.example";

    public static void Map(Router rt, Store s)
    {
        // A family: GetAll/Get(by key)/Insert/Update/Delete/DeleteAll<name> on one host.
        void Family(string host, string name, string entity, string key, bool insertBool = false, bool updateRow = false)
        {
            rt.Add(host, "GetAll" + name, Ops.List(s, entity));
            rt.Add(host, "Get" + name, Ops.One(s, entity, key));
            rt.Add(host, "Insert" + name, Ops.Insert(s, entity, insertBool));
            rt.Add(host, "Update" + name, Ops.Update(s, updateRow));
            rt.Add(host, "Delete" + name, Ops.Delete(s));
            rt.Add(host, "DeleteAll" + name, Ops.DeleteAll(s, entity));
        }
        // One row per store.
        void Singleton(string host, string name, string entity)
        {
            rt.Add(host, "GetAll" + name, Ops.Single(s, entity));
            rt.Add(host, "Get" + name, Ops.Single(s, entity));
            rt.Add(host, "Insert" + name, Ops.Insert(s, entity));
            rt.Add(host, "Update" + name, Ops.Update(s));
            rt.Add(host, "Delete" + name, Ops.Delete(s));
        }

        // http://parking-api.example (DatabaseHelper.CartoesSalasOperadoresServicos,
        // .ConveniosEventosMensagensSenhas, .ExtrasSequencialOcorrencias, .CaixaEntradasRevendas)
        Family(ParkingApi, "Cartao", "TAB_CARTOES", "COD_CARTAO");
        Family(ParkingApi, "Sala", "TAB_SALAS", "NUMERO_SALA");
        Family(ParkingApi, "Operador", "TAB_OPERADORES", "CODIGO_OPERADOR");
        rt.Add(ParkingApi, "GetOperadorPelaSenha", Ops.One(s, "TAB_OPERADORES", "SENHA_OPERADOR"));
        Family(ParkingApi, "Servico", "TAB_SERVICOS", "CODIGO_SERVICO");
        rt.Add(ParkApi, "UpdateServico", Ops.Update(s));
        Family(ParkingApi, "Convenio", "TAB_CONVENIO", "CPF_CNPJ");
        Family(ParkingApi, "Evento", "TAB_EVENTOS", "COD_EVENTO");
        Singleton(ParkingApi, "Mensagem", "TAB_MSG");
        Singleton(ParkingApi, "Senha", "TAB_SENHAS");
        Singleton(ParkingApi, "Extra", "TAB_EXTRAS");
        Singleton(ParkingApi, "Sequencial", "TAB_SEQUENCIAL");
        Family(ParkingApi, "CarroMensalista", "TAB_CARROS_MENSALISTAS", "PLACA");
        rt.Add(ParkingApi, "GetCarroMensalistaPlacaExiste", Ops.One(s, "TAB_CARROS_MENSALISTAS", "PLACA"));
        Family(ParkingApi, "CarroCliente", "TAB_CARROS_CLIENTES", "PLACA");
        Family(ParkingApi, "MensalidadePaga", "TAB_MENSALIDADE_PAGA", "CPF_CNPJ_MENSALISTA");
        Family(ParkingApi, "Ocorrencia", "TAB_OCORRENCIAS", "DATA_OCORRENCIA", updateRow: true);
        Family(ParkingApi, "Entrada", "TAB_ENTRADA", "SEQUENCIAL_ENTRADA");
        Family(ParkingApi, "EntradaServico", "TAB_ENTRADA_SERVICOS", "ID_TAB_ENTRADA");
        Family(ParkingApi, "Caixa", "TAB_CAIXA", "SEQUENCIAL");
        rt.Add(ParkingApi, "ZeraAllConvenioDebito", Ops.DeleteAll(s, "TAB_CONVENIO_DEBITOS"));
        rt.Add(ParkingApi, "GravaLOG", Ops.Insert(s, "TAB_ALPR", answerBool: true));
        // One notice row per message: the same message sent again replaces the earlier one.
        rt.Add(ParkingApi, "InsertWithConflictAvisos", r => { Ops.DeleteAll(s, "TAB_AVISOS", "MENSAGEM")(r); return Ops.Insert(s, "TAB_AVISOS", answerBool: true)(r); });

        // http://parkapi.example (DatabaseHelper.TabelasFabricantesModelosParametros, .PagamentosDebitos)
        Family(ParkApi, "Tabela", "TAB_PRECOS_ESTADIA", "TABELA");
        Family(ParkApi, "Fabricante", "TAB_FABRICANTES", "NOME_FABRICANTE", insertBool: true);
        rt.Add(ParkApi, "GetFabricantePorNome", r => ((JsonObject)Ops.One(s, "TAB_FABRICANTES", "NOME_FABRICANTE")(r)).Count > 0);
        Family(ParkApi, "Modelo", "TAB_MODELO", "MODELO", insertBool: true);
        rt.Add(ParkApi, "GetAllModelosDoFabricante", Ops.ListBy(s, "TAB_MODELO", "FABRICANTE"));
        // GetModeloPorNome sends the caller's TAB_MODELO, which carries no tenant: then any store's model counts.
        rt.Add(ParkApi, "GetModeloPorNome", r => r.Ident == null
            ? s.Query("TAB_MODELO", anyTenant: true).Select(x => x.Obj).LastOrDefault(o => J.Same(o, "FABRICANTE", Ops.Arg(r, "FABRICANTE")) && J.Same(o, "MODELO", Ops.Arg(r, "MODELO"))) ?? new JsonObject()
            : Ops.One(s, "TAB_MODELO", "FABRICANTE", "MODELO")(r));
        // DeleteAllModelo posts to /DeleteModelo with no Id: then every model of the store goes.
        rt.Add(ParkApi, "DeleteModelo", r => string.IsNullOrEmpty(J.Str(r.Obj, "Id")) ? Ops.DeleteAll(s, "TAB_MODELO")(r) : Ops.Delete(s)(r));
        Singleton(ParkApi, "Parametro", "TAB_PARAMETROS");
        Family(ParkApi, "MensalidadePaga", "TAB_MENSALIDADE_PAGA", "CPF_CNPJ_MENSALISTA");
        Family(ParkApi, "MensalistaDebito", "TAB_MENSALISTAS_DEBITOS", "CPF_CNPJ_MENSALISTA");
        rt.Add(ParkApi, "GetAllMensalistaDebito", Ops.ListBy(s, "TAB_MENSALISTAS_DEBITOS", "CPF_CNPJ_MENSALISTA"));
        rt.Add(ParkApi, "DeleteMensalistaDebito", Ops.DeleteAll(s, "TAB_MENSALISTAS_DEBITOS", "CPF_CNPJ_MENSALISTA"));
        Family(ParkApi, "MensalSalaPaga", "TAB_MENSAL_SALA_PAGA", "NUMERO_SALA");
        Family(ParkApi, "RPS", "TAB_RPS", "NUMERO");
        Family(ParkApi, "ServicoVendido", "TAB_SERVICOS_VENDIDOS", "SEQUENCIAL");
        Family(ParkApi, "ConvenioPago", "TAB_CONVENIO_PAGO", "CPF_CNPJ_CONVENIO");
        Family(ParkApi, "ConvenioDebito", "TAB_CONVENIO_DEBITOS", "CPF_CNPJ_CODIGO_CONV");
        rt.Add(ParkApi, "GetAllConvenioDebitoCPFCNPJ", Ops.ListBy(s, "TAB_CONVENIO_DEBITOS", "CPF_CNPJ_CODIGO_CONV", "CPF_CNPJ"));
        rt.Add(ParkApi, "DeleteAllConvenioDebito", Ops.DeleteAll(s, "TAB_CONVENIO_DEBITOS", "CPF_CNPJ_CODIGO_CONV"));

        // https://api.parking.example (DatabaseHelper.ClienteRPSMensalistas, ConectCarHelper)
        Singleton(ApiParking, "ClienteRPS", "TAB_CLIENTE_RPS");
        Family(ApiParking, "Mensalista", "TAB_MENSALISTAS", "CPF_CNPJ", updateRow: true);
        // The stored member comes back with OBS "OK" (the receipt screen clears the debts on it).
        rt.Add(ApiParking, "UpdateMensalista", r =>
        {
            var row = (JsonObject)Ops.Update(s, answerRow: true)(r);
            if (row.Count > 0) row["OBS"] = "OK";
            return row;
        });
        rt.Add(ApiParking, "VeExisteCarroMensalistaCadastrado", Ops.Count(s, "TAB_CARROS_MENSALISTAS"));
        rt.Add(ApiParking, "GetCountCarroMensalista", Ops.Count(s, "TAB_CARROS_MENSALISTAS", "CPF_CNPJ_MENSALISTA"));
        rt.Add(ApiParking, "GetAllCarroMensalista", Ops.ListBy(s, "TAB_CARROS_MENSALISTAS", "CPF_CNPJ_MENSALISTA"));
        rt.Add(ApiParking, "DeleteAllCarroMensalista", Ops.DeleteAll(s, "TAB_CARROS_MENSALISTAS", "CPF_CNPJ_MENSALISTA"));
        Singleton(ApiParking, "ConectCar", "TAB_CONECTCAR");

        // http://servidor.example (SemPararHelper): the store's SemParar settings row.
        Singleton(Servidor, "SemParar", "TAB_SEMPARAR");
    }
}
