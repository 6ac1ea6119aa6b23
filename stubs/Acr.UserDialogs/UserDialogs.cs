// Stand-in for the Acr.UserDialogs package (not served here): only the members the app calls.
// Toasts and loading messages are printed through the text screen's "Stub.Print" message; prompts
// are handed on to Forms' own DisplayPromptAsync, which the text screen prints and answers.
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum ToastPosition { Top, Bottom }

    public enum MaskType { Black, Gradient, Clear, None }

    public enum InputType { Default, Email, Name, Number, DecimalNumber, Password, NumericPassword, Phone, Url }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }

        public string Message { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromMilliseconds(2500);
        public ToastPosition? Position { get; set; }
        public System.Drawing.Color? BackgroundColor { get; set; }

        public ToastConfig SetDuration(int millis) { Duration = TimeSpan.FromMilliseconds(millis); return this; }
        public ToastConfig SetDuration(TimeSpan duration) { Duration = duration; return this; }
        public ToastConfig SetPosition(ToastPosition position) { Position = position; return this; }
        public ToastConfig SetBackgroundColor(System.Drawing.Color color) { BackgroundColor = color; return this; }
    }

    public class PromptTextChangedArgs
    {
        public string Value { get; set; }
        public bool IsValid { get; set; } = true;
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public string Placeholder { get; set; }
        public string Text { get; set; }
        public int? MaxLength { get; set; }
        public bool IsCancellable { get; set; } = true;
        public InputType InputType { get; set; } = InputType.Default;
        /// <summary>Called with the typed answer; may rewrite Value, or set IsValid=false to refuse it.</summary>
        public Action<PromptTextChangedArgs> OnTextChanged { get; set; }
        /// <summary>Used by one caller in the same way as OnTextChanged; run before it.</summary>
        public Action<PromptTextChangedArgs> OnTextChanging { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text) { Ok = ok; Text = text; }
        public bool Ok { get; }
        public string Text { get; }
        public string Value => Text;
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        bool IsShowing { get; }
        void Show();
        void Hide();
    }

    public interface IUserDialogs
    {
        IDisposable Toast(ToastConfig config);
        IDisposable Toast(string message, TimeSpan? dueTime = null);
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new TextUserDialogs();
    }

    /// <summary>The one implementation: prints through MessagingCenter, asks through Forms.</summary>
    internal sealed class TextUserDialogs : IUserDialogs
    {
        internal const string PrintMessage = "Stub.Print";
        readonly object gate = new object();
        IProgressDialog current;

        internal void Print(string text) => MessagingCenter.Send<object, string>(this, PrintMessage, text);

        /// <summary>
        /// Acr.UserDialogs shows a toast on the device, but this stub only prints the message.
        /// Duration, Position and BackgroundColor are ignored, and the returned handle does nothing
        /// when disposed.
        /// </summary>
        public IDisposable Toast(ToastConfig config)
        {
            Print("[toast] " + config.Message);
            return new Nothing();
        }

        public IDisposable Toast(string message, TimeSpan? dueTime = null)
            => Toast(new ToastConfig(message) { Duration = dueTime ?? TimeSpan.FromMilliseconds(2500) });

        /// <summary>
        /// onCancel, cancelText and maskType are ignored here, so no cancel button is offered as in
        /// the Acr dialog. The title is printed once when shown, and hiding prints nothing.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog(this, title);
            if (show) dialog.Show();
            return dialog;
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            lock (gate)
            {
                // Showing again with the same text keeps the one already shown.
                if (current != null && current.IsShowing && current.Title == title) return;
                current?.Hide();
                current = Loading(title, null, null, true, maskType);
            }
        }

        public void HideLoading()
        {
            lock (gate)
            {
                current?.Hide();
                current = null;
            }
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            Keyboard keyboard = Keyboard.Default;
            switch (config.InputType)
            {
                case InputType.Number:
                case InputType.DecimalNumber:
                case InputType.NumericPassword: keyboard = Keyboard.Numeric; break;
                case InputType.Email: keyboard = Keyboard.Email; break;
                case InputType.Phone: keyboard = Keyboard.Telephone; break;
                case InputType.Url: keyboard = Keyboard.Url; break;
                case InputType.Name: keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord); break;
            }
            while (true)
            {
                // The token is checked only before each prompt. An open prompt is not dismissed
                // when the token is cancelled, unlike in Acr.
                cancelToken?.ThrowIfCancellationRequested();
                // A prompt that is not cancellable has no cancel button on the device.
                string cancel = config.IsCancellable ? config.CancelText : null;
                string answer = await Device.InvokeOnMainThreadAsync(() =>
                    Application.Current.MainPage.DisplayPromptAsync(
                        config.Title, config.Message ?? "", config.OkText ?? "Ok", cancel,
                        config.Placeholder, config.MaxLength ?? -1, keyboard, config.Text ?? "")).ConfigureAwait(false);
                if (answer == null)
                    return new PromptResult(false, "");

                var args = new PromptTextChangedArgs { Value = answer };
                // Acr raises these handlers as the user types. Here they run once, on the
                // submitted answer.
                config.OnTextChanging?.Invoke(args);
                config.OnTextChanged?.Invoke(args);
                if (!args.IsValid)
                    continue; // the OK button stays disabled on the device: ask again
                return new PromptResult(true, args.Value ?? "");
            }
        }

        sealed class Nothing : IDisposable { public void Dispose() { } }

        sealed class ProgressDialog : IProgressDialog
        {
            readonly TextUserDialogs owner;
            public ProgressDialog(TextUserDialogs owner, string title) { this.owner = owner; Title = title; }
            public string Title { get; set; }
            public bool IsShowing { get; private set; }
            public void Show()
            {
                if (IsShowing) return;
                IsShowing = true;
                owner.Print("[loading] " + (Title ?? ""));
            }
            public void Hide() => IsShowing = false;
            public void Dispose() => Hide();
        }
    }
}
