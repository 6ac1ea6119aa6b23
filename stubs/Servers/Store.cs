// Stand-in for the app's backend and outside services (not reachable here): the one SQLite file.
// Every record the app sends is kept as it came (its JSON) in one table:
//   rows(seq, entity, id, identificador, numero_loja, json)
// entity = the model/endpoint family (TAB_ENTRADA, TAB_AUTORIZADO...), id = the record's "Id"
// (a GUID given on insert), identificador + numero_loja = the tenant (account CNPJ + store).
// Filtering on other fields is done by the callers in C#. All SQL takes values as parameters.
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace Servers;

public sealed record Row(long Seq, string Entity, string Id, string Ident, int? Loja, JsonObject Obj);

public sealed class Store : IDisposable
{
    readonly SqliteConnection db;
    public readonly object Lock = new();

    public Store(string file)
    {
        db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
        db.Open();
        Exec("PRAGMA journal_mode=WAL");
        Exec(@"CREATE TABLE IF NOT EXISTS rows(
                 seq INTEGER PRIMARY KEY AUTOINCREMENT,
                 entity TEXT NOT NULL, id TEXT NOT NULL UNIQUE,
                 identificador TEXT, numero_loja INTEGER, json TEXT NOT NULL)");
        Exec("CREATE INDEX IF NOT EXISTS rows_tenant ON rows(entity, identificador, numero_loja)");
    }

    int Exec(string sql, params (string, object)[] ps)
    {
        using var c = Cmd(sql, ps);
        return c.ExecuteNonQuery();
    }

    SqliteCommand Cmd(string sql, (string, object)[] ps)
    {
        var c = db.CreateCommand();
        c.CommandText = sql;
        foreach (var (n, v) in ps) c.Parameters.AddWithValue(n, v ?? DBNull.Value);
        return c;
    }

    /// <summary>Rows of one entity, oldest first; ident/loja null = any tenant.</summary>
    public List<Row> Query(string entity, string ident = null, int? loja = null, bool anyTenant = false)
    {
        var sql = "SELECT seq, entity, id, identificador, numero_loja, json FROM rows WHERE entity = $e";
        if (!anyTenant) sql += " AND identificador IS $i AND numero_loja IS $l";
        sql += " ORDER BY seq";
        using var c = Cmd(sql, new[] { ("$e", (object)entity), ("$i", ident), ("$l", loja) });
        using var r = c.ExecuteReader();
        var list = new List<Row>();
        while (r.Read())
            list.Add(new Row(r.GetInt64(0), r.GetString(1), r.GetString(2), r.IsDBNull(3) ? null : r.GetString(3),
                             r.IsDBNull(4) ? null : r.GetInt32(4), (JsonObject)JsonNode.Parse(r.GetString(5))));
        return list;
    }

    public Row ById(string id)
    {
        using var c = Cmd("SELECT seq, entity, id, identificador, numero_loja, json FROM rows WHERE id = $id", new[] { ("$id", (object)id) });
        using var r = c.ExecuteReader();
        return r.Read() ? new Row(r.GetInt64(0), r.GetString(1), r.GetString(2), r.IsDBNull(3) ? null : r.GetString(3),
                                  r.IsDBNull(4) ? null : r.GetInt32(4), (JsonObject)JsonNode.Parse(r.GetString(5))) : null;
    }

    /// <summary>Stores a new record with a new GUID Id; tenant taken from IDENTIFICADOR/NUMERO_LOJA
    /// unless given.</summary>
    public JsonObject Insert(string entity, JsonObject obj, string ident = null, int? loja = null)
    {
        obj["Id"] = Guid.NewGuid().ToString();
        Exec("INSERT INTO rows(entity, id, identificador, numero_loja, json) VALUES($e, $id, $i, $l, $j)",
             ("$e", entity), ("$id", J.Str(obj, "Id")), ("$i", ident ?? J.Str(obj, "IDENTIFICADOR")),
             ("$l", loja ?? J.IntOrNull(obj, "NUMERO_LOJA")), ("$j", obj.ToJsonString()));
        return obj;
    }

    /// <summary>Replaces the record with this Id (any entity it was stored under); false if none.</summary>
    public bool Update(string id, JsonObject obj, string ident = null, int? loja = null)
    {
        if (string.IsNullOrEmpty(id)) return false;
        obj["Id"] = id;
        return Exec("UPDATE rows SET json = $j, identificador = COALESCE($i, identificador), numero_loja = COALESCE($l, numero_loja) WHERE id = $id",
                    ("$j", obj.ToJsonString()), ("$i", ident ?? J.Str(obj, "IDENTIFICADOR")),
                    ("$l", loja ?? J.IntOrNull(obj, "NUMERO_LOJA")), ("$id", id)) > 0;
    }

    public bool Delete(string id) => !string.IsNullOrEmpty(id) && Exec("DELETE FROM rows WHERE id = $id", ("$id", id)) > 0;

    public int DeleteAll(string entity, string ident, int? loja) =>
        Exec("DELETE FROM rows WHERE entity = $e AND identificador IS $i AND numero_loja IS $l", ("$e", entity), ("$i", ident), ("$l", loja));

    /// <summary>Deletes every record of a tenant except the given entities.</summary>
    public int DeleteTenant(string ident, int? loja, params string[] keep)
    {
        int n = 0;
        using var c = Cmd("SELECT DISTINCT entity FROM rows WHERE identificador IS $i AND numero_loja IS $l", new[] { ("$i", (object)ident), ("$l", loja) });
        var entities = new List<string>();
        using (var r = c.ExecuteReader()) while (r.Read()) entities.Add(r.GetString(0));
        foreach (var e in entities.Except(keep)) n += DeleteAll(e, ident, loja);
        return n;
    }

    public void Dispose() => db.Dispose();
}
