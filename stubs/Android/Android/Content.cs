// Stand-in for Android (Mono.Android) Android.Content: plain replacement so the app's own code runs here.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public class Context
    {
    }

    /// <summary>An intent: an action and a bag of extras.</summary>
    public class Intent
    {
        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }

        /// <summary>
        /// Only the constructor sets Action here, while Android's Intent also lets it be changed
        /// later with SetAction.
        /// </summary>
        public string Action { get; }

        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Util.Locale value) { _extras[name] = value; return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { _extras[name] = value; return this; }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string : null;
        public IList<string> GetStringArrayListExtra(string name) => _extras.TryGetValue(name, out var v) ? v as IList<string> : null;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
    }

    public abstract class PackageManager
    {
        public const string FeatureMicrophone = "android.hardware.microphone";
    }
}
