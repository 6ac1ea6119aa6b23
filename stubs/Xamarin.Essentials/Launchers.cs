// Stand-in for Xamarin.Essentials Browser, PhoneDialer and Clipboard: there is no browser, dialer
// or clipboard here, so each tells the text screen what it would do ("Stub.Print" message).
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            if (string.IsNullOrWhiteSpace(uri)) throw new ArgumentNullException(nameof(uri));
            StubSupport.Print("[browser] open " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number)) throw new ArgumentNullException(nameof(number));
            StubSupport.Print("[phone] dial " + number);
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            StubSupport.Print("[clipboard] copy " + text);
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
        public FeatureNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
