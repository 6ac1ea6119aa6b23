/*
 * Starts the Forms application as the launcher activity and hands activity results on to
 * AndroidSpeechToText. The listed ConfigurationChanges make Android keep this activity running
 * instead of recreating it when the screen rotates or changes size.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace quabeTro.Droid
{
    [Activity(Label = "quabeTro", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Forms must be initialised after base.OnCreate and before LoadApplication builds App
            // and its pages.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            AndroidSpeechToText.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
