/*
 * Starts the Android speech recognizer as an activity, then waits on a pool thread until a static
 * callback supplies the recognized text or two minutes pass. StartVoiceInput clears the shared
 * static SpeechText, resets autoEvent and launches the intent. OnActivityResult must be forwarded
 * from the activity's result handler; it stores the processed first match and signals the event.
 * Overlapping calls share that same text and event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using quabeTro.Services.Speech;
using Android.App;
using Android.Content;
using Android.Speech;
using Xamarin.Forms;
using quabeTro.Droid;

[assembly: Dependency(typeof(AndroidSpeechToText))]
namespace quabeTro.Droid
{
    public class AndroidSpeechToText : ISpeechToText
    {
        public static string SpeechText;
        public const int REQ_CODE_SPEECH_INPUT = 100;
        public static object SpeechToText { get; internal set; }
        /// <summary>
        /// Auto-reset: each Set releases one waiter and then closes again.
        /// </summary>
        public static AutoResetEvent autoEvent = new AutoResetEvent(false);
        [Obsolete]
        public async Task<string> StartVoiceInput(string title)
        {
            try
            {
                string featureMic = Android.Content.PM.PackageManager.FeatureMicrophone;
                if (featureMic != "android.hardware.microphone")
                {
                    return "SEMMIC";
                }
                else
                {
                    var voiceIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
                    voiceIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
                    voiceIntent.PutExtra(RecognizerIntent.ExtraPrompt, title);
                    //extra agregado para evitar que muestre las mejores respuestas un tiempo de 1.5 segundos
                    voiceIntent.PutExtra("android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS", 1500);
                    voiceIntent.PutExtra("android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS", 1500);
                    voiceIntent.PutExtra("android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS", 15000);
                    voiceIntent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);
                    voiceIntent.PutExtra(RecognizerIntent.ExtraLanguage, Java.Util.Locale.Default);
                    // Clearing the text first means a cancel or timeout returns "" rather than the
                    // previous result, and Reset discards any stale signal.
                    SpeechText = "";
                    autoEvent.Reset();
                    ((Activity)Forms.Context).StartActivityForResult(voiceIntent, REQ_CODE_SPEECH_INPUT);
                    // The wait runs off the caller's thread. Its result is ignored, so a
                    // two-minute timeout also returns the empty SpeechText.
                    await Task.Run(() => {
                        autoEvent.WaitOne(new TimeSpan(0, 2, 0)); ;
                    });
                    return SpeechText; 
                }
            }
            catch (Exception)
            {
                // Any exception gives null, which differs from "" for a cancel or timeout.
                return null;
            }
        }

        public static void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode , Intent data)
        {
            if (requestCode == REQ_CODE_SPEECH_INPUT)
            { 
                if (resultCode == Result.Ok)
                {
                    var matches = data.GetStringArrayListExtra(RecognizerIntent.ExtraResults);
                    if (matches.Count != 0)
                    {
                        //Se trunca el texto a solo 15 caracteres

                        string textSpeech = matches[0];

                        if (textSpeech.Length > 15)
                        {
                            textSpeech = textSpeech.Substring(0, 15);
                        }

                        // Truncation comes before space removal, e.g. "Hello World Again" becomes
                        // "Hello World Aga" and then "helloworldaga".
                        SpeechText = textSpeech.ToLower().Replace(" ", "");
                    }
 
                }
                // The event is signaled even when the result is not Ok or has no matches, so the
                // waiter wakes with "".
                autoEvent.Set();
            }
        }
    }
}
