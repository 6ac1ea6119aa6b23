// Stand-in for Android (Mono.Android) Android.App: plain replacement so the app's own code runs here.
using System;
using Android.Content;
using Android.OS;
using quabeTro.Stubs;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>An activity: the text screen drives its life cycle as Android would.</summary>
    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }

        /// <summary>Android finishes the activity when nothing else handles the back key.</summary>
        public virtual void OnBackPressed() => Finish();

        public virtual void Finish() => TextScreen.Current?.ActivityFinished(this);

        /// <summary>Starts another activity; here only the speech recognizer is answered (the `say` command).</summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            var screen = TextScreen.Current ?? throw new InvalidOperationException("No text screen is running.");
            screen.ActivityRequested(this, intent, requestCode);
        }

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }
}
