// Stand-in for Xamarin.Essentials.AppInfo: android:versionName / android:versionCode read from the
// AndroidManifest.xml that the Android head copies next to the program ("1.0" / "1" without one).
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
        static readonly Lazy<(string Version, string Build)> Manifest = new Lazy<(string, string)>(ReadManifest);

        public static string VersionString => Manifest.Value.Version;

        public static string BuildString => Manifest.Value.Build;

        static (string, string) ReadManifest()
        {
            string version = null, build = null;
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (File.Exists(path))
            {
                var root = XDocument.Load(path).Root;
                version = (string)root?.Attribute(Android + "versionName");
                build = (string)root?.Attribute(Android + "versionCode");
            }
            return (string.IsNullOrEmpty(version) ? "1.0" : version, string.IsNullOrEmpty(build) ? "1" : build);
        }
    }
}
