// Stand-in for Android's launcher: plain replacement that starts the app's main activity on the text screen.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using quabeTro.Stubs;

namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var activity = FindMainActivity(Assembly.Load("quabeTroDroid"));
            if (activity == null)
            {
                Console.Error.WriteLine("No [Activity(MainLauncher = true)] in quabeTroDroid.");
                return 1;
            }
            var screen = TextScreen.Start(activity, Console.Out);
            screen.EchoInput = Console.IsInputRedirected;
            screen.RunConsole(Console.In);
            return 0;
        }

        /// <summary>As Android reads the manifest: the activity marked MainLauncher.</summary>
        public static Type FindMainActivity(Assembly head) =>
            head.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
    }
}
