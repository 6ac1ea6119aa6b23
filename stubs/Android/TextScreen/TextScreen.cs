// Stand-in for the phone's screen and keyboard: plain replacement that shows the page on top as text and takes typed commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms;

namespace quabeTro.Stubs
{
    /// <summary>The text screen: launches an activity on its own UI thread, prints the page on top
    /// after every action, and takes one command a line (stdin through RunConsole, or Send).</summary>
    public sealed partial class TextScreen
    {
        /// <summary>The running screen (one at a time: Forms keeps its platform in statics).</summary>
        public static TextScreen Current { get; private set; }

        /// <summary>Set by the Rg.Plugins.Popup stand-in: its popup stack, bottom first. Popups are in front of everything.</summary>
        public static Func<IReadOnlyList<Page>> PopupStackProvider { get; set; }

        /// <summary>Set by the Rg.Plugins.Popup stand-in: the back key while a popup shows; true when handled.</summary>
        public static Func<bool> PopupBackHandler { get; set; }

        /// <summary>Longest wait for the app to settle after a command before the screen is printed anyway.</summary>
        public static TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>What the device commands typed last (scan, say, photo), for the device stand-ins.
        /// Each is also sent as MessagingCenter.Send&lt;object, string&gt;(screen, "Stub.Scan" / "Stub.Say" / "Stub.Photo", value).</summary>
        public static class Devices
        {
            public static string LastScan { get; internal set; }
            public static string LastSpeech { get; internal set; }
            public static string LastPhoto { get; internal set; }

            /// <summary>Raised on the UI thread with ("scan" | "say" | "photo", value).</summary>
            public static event Action<string, string> Input;

            internal static void Raise(string kind, string value) => Input?.Invoke(kind, value);
        }

        const int QuietMs = 150;
        readonly TextWriter _output;
        readonly StringBuilder _transcript = new StringBuilder();
        readonly object _printLock = new object();
        readonly object _sessionLock = new object();
        readonly List<Question> _questions = new List<Question>();
        readonly TaskCompletionSource<bool> _finished = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        int _sinceSend;
        volatile bool _dirty = true;
        volatile bool _stopped;
        PendingRequest _request;

        sealed class PendingRequest
        {
            public Activity Activity;
            public Intent Intent;
            public int Code;
        }

        internal UiThread Ui { get; }
        internal ScreenPlatform Platform { get; }

        TextScreen(TextWriter output)
        {
            _output = output;
            Ui = new UiThread(e => Print("[unhandled exception] " + e), () => Platform?.CheckTop());
            Platform = new ScreenPlatform(this);
            MessagingCenter.Subscribe<object, string>(this, "Stub.Print", (sender, line) => Print(line));
            // The camera asks for the photo given before it opened.
            MessagingCenter.Subscribe<object, string>(this, "Stub.PhotoAsk", (sender, _) =>
            {
                string foto = Devices.LastPhoto;
                Devices.LastPhoto = null;
                if (foto != null)
                    MessagingCenter.Send<object, string>(this, "Stub.Photo", foto);
            });
        }

        /// <summary>The activity Android launched.</summary>
        public Activity Activity { get; private set; }

        public bool IsRunning => !_stopped;

        /// <summary>Completes when the session ends: quit, Stop, or the activity finishing.</summary>
        public Task Finished => _finished.Task;

        /// <summary>Print each input line (as "> line") before acting on it.</summary>
        public bool EchoInput { get; set; } = true;

        /// <summary>Everything printed so far.</summary>
        public string Transcript
        {
            get { lock (_printLock) return _transcript.ToString(); }
        }

        public static TextScreen Start(Type activityType, TextWriter output = null) =>
            Start(() => (Activity)System.Activator.CreateInstance(activityType), output);

        /// <summary>Launches the activity as Android would (OnCreate(null), OnStart, OnResume) on a
        /// new UI thread, waits for it to settle and prints the first screen.</summary>
        public static TextScreen Start(Func<Activity> createActivity, TextWriter output = null)
        {
            if (Current != null)
                throw new InvalidOperationException("A text screen is already running; Stop it first.");
            SetPhoneLocale();
            var screen = new TextScreen(output);
            Current = screen;
            screen.Ui.Post(() =>
            {
                screen.Activity = createActivity();
                screen.Activity.PerformCreate(null);
                screen.Activity.PerformStart();
                screen.Activity.PerformResume();
            });
            lock (screen._sessionLock)
            {
                screen.WaitSettled();
                screen.PrintAfterAction();
            }
            new Thread(screen.Watch) { IsBackground = true, Name = "TextScreen watcher" }.Start();
            return screen;
        }

        /// <summary>The app runs in the phone's locale, as Android sets it: $QUABETRO_LOCALE, a
        /// Brazilian phone's pt-BR when it is not set.</summary>
        static void SetPhoneLocale()
        {
            var name = Environment.GetEnvironmentVariable("QUABETRO_LOCALE");
            var culture = CultureInfo.GetCultureInfo(string.IsNullOrEmpty(name) ? "pt-BR" : name);
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;
        }

        /// <summary>Acts on one input line, as typed on stdin: answers the dialog in front if
        /// there is one, else runs the command; returns once the app has settled and the screen is printed.</summary>
        public void Send(string line)
        {
            line ??= "";
            lock (_sessionLock)
            {
                if (EchoInput)
                    Print("> " + line);
                lock (_printLock)
                    _sinceSend = _transcript.Length;
                if (_stopped)
                {
                    Print("[screen] the activity has finished");
                    return;
                }
                var word = line.Trim().Split(' ')[0].ToLowerInvariant();
                if (!HasQuestion && word == "quit")
                {
                    Stop();
                    return;
                }
                if (!HasQuestion && word == "wait")
                {
                    var text = line.Trim().Substring(4).Trim();
                    if (!WaitFor(text, SettleTimeout))
                        Print("[wait] timed out waiting for: " + text);
                    PrintScreen();
                    return;
                }
                try
                {
                    Ui.Invoke(() =>
                    {
                        try { Execute(line); }
                        catch (Exception e) { Print("[unhandled exception] " + e); }
                        return 0;
                    }, TimeSpan.FromMinutes(2));
                }
                catch (TimeoutException)
                {
                    Print("[screen] the UI thread is not responding");
                }
                WaitSettled();
                PrintAfterAction();
            }
        }

        /// <summary>The screen now (page on top and any dialog in front), computed on the UI thread.</summary>
        public string Render()
        {
            if (_stopped)
                return "=== (finished) ===";
            return Ui.Invoke(RenderCore, TimeSpan.FromSeconds(30));
        }

        /// <summary>Waits until what was printed since the last Send, or the screen now, contains text.</summary>
        public bool WaitFor(string text, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (true)
            {
                string since;
                lock (_printLock)
                    since = _transcript.ToString(_sinceSend, _transcript.Length - _sinceSend);
                if (since.Contains(text))
                    return true;
                try
                {
                    if (Render().Contains(text))
                        return true;
                }
                catch (TimeoutException) { }
                if (DateTime.UtcNow >= deadline || _stopped)
                    return false;
                Thread.Sleep(100);
            }
        }

        /// <summary>Ends the session: the activity pauses and stops (the app gets OnSleep), the UI thread ends.</summary>
        public void Stop()
        {
            lock (_finished)
            {
                if (_stopped)
                    return;
                _stopped = true;
            }
            try
            {
                Ui.Invoke(() =>
                {
                    Activity?.PerformPause();
                    Activity?.PerformStop();
                    return 0;
                }, TimeSpan.FromSeconds(10));
            }
            catch (Exception e)
            {
                Print("[unhandled exception] " + e);
            }
            Ui.Stop();
            MessagingCenter.Unsubscribe<object, string>(this, "Stub.Print");
            Platform.Unsubscribe();
            if (Current == this)
                Current = null;
            _finished.TrySetResult(true);
        }

        /// <summary>The stdin loop: lines are read on their own thread and sent one by one until
        /// quit, the activity finishing, or the end of input (then it waits for the app to settle).</summary>
        public void RunConsole(TextReader input)
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = input.ReadLine()) != null)
                    lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true, Name = "stdin" }.Start();
            while (!_stopped)
            {
                if (lines.TryTake(out var line, 100))
                    Send(line.TrimEnd('\r'));
                else if (lines.IsCompleted)
                    break;
            }
            if (!_stopped)
            {
                lock (_sessionLock)
                    WaitSettled();
                Stop();
            }
        }

        // ---- printing ----

        /// <summary>Prints one line (or several) to the output and the transcript.</summary>
        internal void Print(string text)
        {
            lock (_printLock)
            {
                _transcript.Append(text).Append('\n');
                _output?.WriteLine(text);
                _output?.Flush();
            }
        }

        internal void MarkDirty() => _dirty = true;

        string RenderCore()
        {
            string mark = null;
            var root = Platform.TopRoot;
            if (root != null && Application.Current != null && root != Application.Current.MainPage)
                mark = Application.Current.MainPage != null && Application.Current.NavigationProxy.ModalStack.Contains(root) ? "modal" : "popup";
            var text = ScreenView.Build(root, mark).Text;
            var question = TopQuestion;
            return question == null ? text : text + "\n" + question.Text;
        }

        internal ScreenView BuildView() => ScreenView.Build(Platform.TopRoot, null);

        void PrintScreen()
        {
            _dirty = false;
            try { Print("\n" + Render()); }
            catch (TimeoutException) { Print("[screen] the UI thread is not responding"); }
        }

        /// <summary>The screen after an action; while a dialog waits (already printed) only when the page changed.</summary>
        void PrintAfterAction()
        {
            if (_stopped)
                return;
            if (!HasQuestion || _dirty)
                PrintScreen();
        }

        /// <summary>Prints the screen when the page in front changed by itself (timers, awaited work).</summary>
        void Watch()
        {
            while (!_stopped)
            {
                Thread.Sleep(50);
                if (!_dirty || !Settled())
                    continue;
                if (!Monitor.TryEnter(_sessionLock))
                    continue;
                try
                {
                    if (_dirty && !_stopped && Settled())
                        PrintAfterAction();
                }
                finally { Monitor.Exit(_sessionLock); }
            }
        }

        // ---- settling ----

        bool WaitingForPerson => HasQuestion || _request != null;

        /// <summary>Settled: no UI work for a moment, and no async void work in flight unless it
        /// waits for the person (a dialog or the microphone).</summary>
        bool Settled() => _stopped || (Ui.IsIdle(QuietMs) && (Ui.Operations <= 0 || WaitingForPerson));

        bool WaitSettled()
        {
            var deadline = DateTime.UtcNow + SettleTimeout;
            while (DateTime.UtcNow < deadline)
            {
                if (Settled())
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        // ---- dialogs ----

        bool HasQuestion
        {
            get { lock (_questions) return _questions.Count > 0; }
        }

        Question TopQuestion
        {
            get { lock (_questions) return _questions.LastOrDefault(); }
        }

        /// <summary>A dialog opens in front; the next input line answers it.</summary>
        internal void Ask(Question question)
        {
            lock (_questions)
                _questions.Add(question);
            Print(question.Text);
        }

        void Answer(Question question, string line)
        {
            var error = question.Answer(line);
            if (error != null)
            {
                Print("[error] " + error);
                return;
            }
            lock (_questions)
                _questions.Remove(question);
        }

        // ---- activities ----

        internal void ActivityRequested(Activity activity, Intent intent, int requestCode)
        {
            _request = new PendingRequest { Activity = activity, Intent = intent, Code = requestCode };
            if (intent.Action == Android.Speech.RecognizerIntent.ActionRecognizeSpeech)
                Print("[microphone] listening: " + intent.GetStringExtra(Android.Speech.RecognizerIntent.ExtraPrompt) + " (answer with: say <text>)");
            else
                Print("[activity] " + intent.Action + " started; nothing here answers it (back cancels)");
        }

        void DeliverResult(Result result, Intent data)
        {
            var request = _request;
            _request = null;
            request.Activity.PerformActivityResult(request.Code, result, data);
        }

        /// <summary>The activity finished (back at the first page, or the app quit): the session ends.</summary>
        internal void ActivityFinished(Activity activity)
        {
            Print("[activity finished]");
            Task.Run(Stop);
        }
    }
}
