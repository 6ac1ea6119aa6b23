// Stand-in for the app's backend and outside services (not reachable here): small helpers to read
// the app's Newtonsoft-style JSON (property names as in the C# models) and write answers it reads.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Servers;

public static class J
{
    public static JsonNode Get(JsonObject o, string name)
    {
        if (o == null) return null;
        if (o.TryGetPropertyValue(name, out var v)) return v;
        foreach (var kv in o) if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
        return null;
    }

    /// <summary>Text of a value: strings as they are, numbers and booleans as written, null as null.</summary>
    public static string Text(JsonNode v) => v is JsonValue jv
        ? jv.GetValueKind() switch { JsonValueKind.String => jv.GetValue<string>(), JsonValueKind.Null => null, _ => jv.ToJsonString() }
        : v?.ToJsonString();

    public static string Str(JsonObject o, string name) => Text(Get(o, name));

    public static decimal Dec(JsonObject o, string name) =>
        decimal.TryParse(Str(o, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0m;

    public static int Int(JsonObject o, string name) => (int)Dec(o, name);

    public static int? IntOrNull(JsonObject o, string name) =>
        decimal.TryParse(Str(o, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : null;

    public static bool Bool(JsonObject o, string name) => Str(o, name) is string s && (s == "true" || s == "1");

    /// <summary>A date as local time: "…Z" and "…+hh:mm" are converted, a date without offset is
    /// taken as local (the app writes all three forms).</summary>
    public static DateTime? Date(JsonObject o, string name) =>
        DateTimeOffset.TryParse(Str(o, name), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var d) ? d.LocalDateTime : null;

    /// <summary>Same key value? Compared as text, trimmed, case-insensitive; numbers by value.</summary>
    public static bool Same(JsonNode a, JsonNode b)
    {
        string x = Text(a)?.Trim(), y = Text(b)?.Trim();
        if (decimal.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out var dx) &&
            decimal.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out var dy)) return dx == dy;
        return string.Equals(x ?? "", y ?? "", StringComparison.OrdinalIgnoreCase);
    }

    public static bool Same(JsonObject row, string field, string value) => Same(Get(row, field), value == null ? null : JsonValue.Create(value));

    /// <summary>Server time as the app reads it: local time with its offset.</summary>
    public static string Now(double addDays = 0) => DateTimeString(DateTime.Now.AddDays(addDays));

    public static string DateTimeString(DateTime d) => new DateTimeOffset(d).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);

    public static JsonArray Arr(IEnumerable<JsonObject> items)
    {
        var a = new JsonArray();
        foreach (var i in items) a.Add(i.Parent == null ? i : i.DeepClone());
        return a;
    }

    public static JsonObject Clone(JsonObject o) => (JsonObject)o.DeepClone();
}
