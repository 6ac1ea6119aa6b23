// Stand-in for Xamarin.Essentials.VersionTracking: the versions and builds this app has been started
// with, kept (in first-launch order) in the preferences file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";
        const string BuildsKey = "VersionTracking.Builds";
        static readonly object Gate = new object();
        static bool tracked, firstEver, firstForVersion, firstForBuild;
        static List<string> versions, builds;

        // Records this launch; the properties below describe it. Later calls in the same run do nothing.
        public static void Track()
        {
            lock (Gate)
            {
                if (tracked) return;
                versions = Load(VersionsKey);
                builds = Load(BuildsKey);
                firstEver = versions.Count == 0 && builds.Count == 0;
                firstForVersion = Add(versions, VersionsKey, AppInfo.VersionString);
                firstForBuild = Add(builds, BuildsKey, AppInfo.BuildString);
                tracked = true;
            }
        }

        public static bool IsFirstLaunchEver { get { Track(); return firstEver; } }
        public static bool IsFirstLaunchForCurrentVersion { get { Track(); return firstForVersion; } }
        public static bool IsFirstLaunchForCurrentBuild { get { Track(); return firstForBuild; } }
        public static string CurrentVersion => AppInfo.VersionString;
        public static string CurrentBuild => AppInfo.BuildString;
        public static string PreviousVersion { get { Track(); return Before(versions, CurrentVersion); } }
        public static string PreviousBuild { get { Track(); return Before(builds, CurrentBuild); } }
        public static string FirstInstalledVersion { get { Track(); return versions.FirstOrDefault(); } }
        public static string FirstInstalledBuild { get { Track(); return builds.FirstOrDefault(); } }
        public static IEnumerable<string> VersionHistory { get { Track(); return versions.ToArray(); } }
        public static IEnumerable<string> BuildHistory { get { Track(); return builds.ToArray(); } }

        static List<string> Load(string key) =>
            Preferences.Get(key, "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();

        static bool Add(List<string> list, string key, string current)
        {
            if (list.Contains(current)) return false;
            list.Add(current);
            Preferences.Set(key, string.Join("|", list));
            return true;
        }

        /// <summary>
        /// Gives the entry just before the current one in first-launch order. Xamarin.Essentials
        /// gives the second-to-last entry of the history instead, which differs when an older
        /// version that is already listed is started again.
        /// </summary>
        static string Before(List<string> list, string current)
        {
            int i = list.IndexOf(current);
            return i > 0 ? list[i - 1] : null;
        }
    }
}
