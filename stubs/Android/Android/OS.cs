// Stand-in for Android (Mono.Android) Android.OS, Android.Runtime and Android.Speech: plain replacement so the app's own code runs here.
using System;

namespace Android.OS
{
    /// <summary>Saved state; the text screen never has any, so activities get null.</summary>
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Android fixes resource ids of library projects here; there are none to fix.</summary>
        public static void UpdateIdValues() { }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string LanguageModelFreeForm = "free_form";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraResults = "android.speech.extra.RESULTS";
    }
}
