// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): plain replacement so the app's own code runs here.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using quabeTro.Stubs;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>The activity that called Init.</summary>
        public static Context Context { get; private set; }

        /// <summary>Makes Forms usable on the text screen's UI thread, as the Android platform does.</summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            var screen = TextScreen.Current ?? throw new InvalidOperationException("Start the activity through TextScreen.Start.");
            Context = activity;
            LoadReferences(activity.GetType().Assembly, new HashSet<string>());
            Device.PlatformServices = new ScreenPlatformServices(screen);
            Device.Info = new ScreenDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Ticker.SetDefault(null);
            DependencyService.Register<ISystemResourcesProvider, ScreenSystemResources>();
            Registrar.RegisterAll(Array.Empty<Type>());
            // Android's runtime carries the legacy code pages (850 for the receipt printers).
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        /// <summary>Loads every assembly the app references, as an APK carries them all, so
        /// DependencyService finds their [assembly: Dependency] attributes.</summary>
        static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            foreach (var name in assembly.GetReferencedAssemblies())
            {
                if (!seen.Add(name.Name) || name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || name.Name == "netstandard" || name.Name == "mscorlib")
                    continue;
                try { LoadReferences(Assembly.Load(name), seen); }
                catch (Exception) { }
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application _application;
        bool _started;

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            var screen = TextScreen.Current ?? throw new InvalidOperationException("Start the activity through TextScreen.Start.");
            screen.Platform.SetApplication(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_started)
                return;
            _started = true;
            _application?.SendStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            var screen = TextScreen.Current;
            if (screen != null && screen.Platform.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }
}
