// Stand-in for Xamarin.Essentials.Preferences: a JSON file (preferences.json) in the app's data
// folder ($QUABETRO_DATA, else ~/.quabeTro); every Set is written at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object Gate = new object();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static string FilePath => Path.Combine(StubSupport.DataFolder, "preferences.json");

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => bool.TryParse(Read(key), out var v) ? v : defaultValue;
        public static int Get(string key, int defaultValue) => int.TryParse(Read(key), NumberStyles.Integer, Inv, out var v) ? v : defaultValue;
        public static long Get(string key, long defaultValue) => long.TryParse(Read(key), NumberStyles.Integer, Inv, out var v) ? v : defaultValue;
        public static double Get(string key, double defaultValue) => double.TryParse(Read(key), NumberStyles.Float, Inv, out var v) ? v : defaultValue;
        public static float Get(string key, float defaultValue) => float.TryParse(Read(key), NumberStyles.Float, Inv, out var v) ? v : defaultValue;
        public static DateTime Get(string key, DateTime defaultValue) =>
            DateTime.TryParse(Read(key), Inv, DateTimeStyles.RoundtripKind, out var v) ? v : defaultValue;

        // As on the phone, setting a null string removes the key.
        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value ? "true" : "false");
        public static void Set(string key, int value) => Write(key, value.ToString(Inv));
        public static void Set(string key, long value) => Write(key, value.ToString(Inv));
        public static void Set(string key, double value) => Write(key, value.ToString("R", Inv));
        public static void Set(string key, float value) => Write(key, value.ToString("R", Inv));
        /// <summary>
        /// Stored as round-trip text, so the `Kind` survives. Xamarin.Essentials instead stores a
        /// `DateTime` as the long given by `ToBinary`.
        /// </summary>
        public static void Set(string key, DateTime value) => Write(key, value.ToString("o", Inv));

        static string Read(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (Gate)
                return Load().TryGetValue(key, out var v) ? v : null;
        }

        static void Write(string key, string value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (Gate)
            {
                var all = Load();
                if (value == null) all.Remove(key); else all[key] = value;
                Directory.CreateDirectory(StubSupport.DataFolder);
                var tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(tmp, FilePath, true);
            }
        }

        static Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                   ?? new Dictionary<string, string>();
        }
    }
}
