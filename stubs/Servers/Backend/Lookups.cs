// Stand-in for the app's backend and outside services (not reachable here): lookups answered from
// small master lists shipped in Data/ (postcodes, IBGE city codes, makes and models), plus the
// store's own TAB_IBGE rows.
using System.Text;
using System.Text.Json.Nodes;

namespace Servers.Backend;

public static class Lookups
{
    internal static JsonObject Load(string name) => (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name)));

    const string Accented = "ÁÀÂÃÄÉÈÊËÍÌÎÏÓÒÔÕÖÚÙÛÜÇÑáàâãäéèêëíìîïóòôõöúùûüçñ", Bare = "AAAAAEEEEIIIIOOOOOUUUUCNaaaaaeeeeiiiiooooouuuucn";

    /// <summary>Upper case without accents or extra spaces ("São  Paulo" -> "SAO PAULO").</summary>
    public static string Plain(string s)
    {
        var sb = new StringBuilder();
        foreach (var c in s ?? "") { int i = Accented.IndexOf(c); sb.Append(i < 0 ? c : Bare[i]); }
        return string.Join(' ', sb.ToString().ToUpperInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    public static void Map(Router rt, Store s)
    {
        var ceps = Load("cep.json");
        var ibge = Load("ibge.json");
        var makes = Load("fabricantes.json");

        // GetCEP?CEP=digits -> TAB_CEP, or {} when the postcode is not in the list.
        rt.Add(Crud.Cadastro, "GetCEP", r =>
        {
            var digits = new string((r.Q("CEP") ?? "").Where(char.IsDigit).ToArray());
            return ceps[digits] is JsonObject o ? J.Clone(o) : new JsonObject();
        });

        // City + UF -> IBGE code: the store's own rows first, then the master list. {} if unknown.
        JsonObject Find(Req r)
        {
            string city = Plain(J.Str(r.Obj, "CIDADE")), uf = Plain(J.Str(r.Obj, "UF"));
            var own = s.Query("TAB_IBGE", r.Ident, r.Loja).LastOrDefault(x => Plain(J.Str(x.Obj, "CIDADE")) == city && Plain(J.Str(x.Obj, "UF")) == uf);
            if (own != null) return own.Obj;
            if (ibge[uf] is JsonObject cities)
                foreach (var (name, code) in cities)
                    if (Plain(name) == city)
                        return new JsonObject { ["Id"] = "IBGE-" + J.Text(code), ["IDENTIFICADOR"] = r.Ident, ["NUMERO_LOJA"] = r.Loja ?? 0,
                                                ["CODIGO"] = (int)code, ["UF"] = uf, ["CIDADE"] = city };
            return null;
        }
        rt.Add(Crud.Notas, "ProcuraCodigoIbge", r => Find(r) ?? new JsonObject());
        rt.Add(Crud.Notas, "GetIbge", r => s.Query("TAB_IBGE", r.Ident, r.Loja).Select(x => x.Obj)
                                              .LastOrDefault(o => Plain(J.Str(o, "CIDADE")) == Plain(J.Str(r.Obj, "CIDADE")) && Plain(J.Str(o, "UF")) == Plain(J.Str(r.Obj, "UF"))) ?? new JsonObject());
        rt.Add(Crud.Notas, "InsertIbge", Ops.Insert(s, "TAB_IBGE"));
        rt.Add(Crud.Notas, "DeleteAllIbge", Ops.DeleteAll(s, "TAB_IBGE"));

        // Replaces the store's makes and models with the master list; true.
        rt.Add(Crud.ParkApi, "ApiGetFabricanteModelo", r =>
        {
            s.DeleteAll("TAB_FABRICANTES", r.Ident, r.Loja);
            s.DeleteAll("TAB_MODELO", r.Ident, r.Loja);
            int order = 0;
            foreach (var (make, models) in makes)
            {
                if (make.StartsWith('_')) continue;
                s.Insert("TAB_FABRICANTES", new JsonObject { ["IDENTIFICADOR"] = r.Ident, ["NUMERO_LOJA"] = r.Loja ?? 0, ["NOME_FABRICANTE"] = make, ["ORDEM_MOSTRAR"] = ++order });
                foreach (var m in models.AsArray())
                    s.Insert("TAB_MODELO", new JsonObject { ["IDENTIFICADOR"] = r.Ident, ["NUMERO_LOJA"] = r.Loja ?? 0, ["FABRICANTE"] = make, ["MODELO"] = J.Text(m) });
            }
            return true;
        });
    }
}
