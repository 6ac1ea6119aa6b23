// Stand-in for Android (Mono.Android) Java.Util.Locale: plain replacement so the app's own code runs here.
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale
    {
        readonly string _name;

        Locale(string name) { _name = name; }

        /// <summary>The machine's culture, written as Java writes it (pt_BR).</summary>
        public static Locale Default
        {
            get
            {
                var name = CultureInfo.CurrentCulture.Name;
                return new Locale(string.IsNullOrEmpty(name) ? "en_US" : name.Replace('-', '_'));
            }
        }

        public override string ToString() => _name;
    }
}
