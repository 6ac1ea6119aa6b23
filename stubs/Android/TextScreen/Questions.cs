// Stand-in for Android's dialogs (alerts, action sheets, prompts): plain replacement so the app's own code runs here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace quabeTro.Stubs
{
    /// <summary>A dialog waiting for the person: printed, then answered by the next input line.</summary>
    internal abstract class Question
    {
        public abstract string Text { get; }

        /// <summary>Returns null when the line answers the dialog, else a one-line error.</summary>
        public abstract string Answer(string line);

        protected static bool Same(string a, string b) => a != null && b != null && Matcher.Normalize(a) == Matcher.Normalize(b);
    }

    internal sealed class AlertQuestion : Question
    {
        readonly AlertArguments _args;

        public AlertQuestion(AlertArguments args) { _args = args; }

        public override string Text
        {
            get
            {
                var sb = new StringBuilder("[alert] " + _args.Title);
                if (!string.IsNullOrEmpty(_args.Message))
                    sb.Append("\n  " + _args.Message.Replace("\n", "\n  "));
                sb.Append("\n  ");
                if (_args.Accept != null)
                    sb.Append("[ " + _args.Accept + " ] ");
                sb.Append("[ " + _args.Cancel + " ]");
                return sb.ToString();
            }
        }

        public override string Answer(string line)
        {
            var l = Matcher.Normalize(line);
            if (_args.Accept == null)
            {
                _args.SetResult(false);
                return null;
            }
            if (Same(line, _args.Accept) || l == "y" || l == "yes")
                _args.SetResult(true);
            else if (Same(line, _args.Cancel) || l == "n" || l == "no" || l == "back")
                _args.SetResult(false);
            else
                return $"answer \"{_args.Accept}\" or \"{_args.Cancel}\" (y/n)";
            return null;
        }
    }

    internal sealed class ActionSheetQuestion : Question
    {
        readonly ActionSheetArguments _args;
        readonly List<string> _buttons;

        public ActionSheetQuestion(ActionSheetArguments args)
        {
            _args = args;
            _buttons = new List<string>();
            if (args.Destruction != null)
                _buttons.Add(args.Destruction);
            _buttons.AddRange(args.Buttons ?? Enumerable.Empty<string>());
        }

        public override string Text
        {
            get
            {
                var sb = new StringBuilder("[action sheet] " + _args.Title);
                for (int i = 0; i < _buttons.Count; i++)
                    sb.Append($"\n  {i + 1}. {_buttons[i]}");
                if (_args.Cancel != null)
                    sb.Append("\n  [ " + _args.Cancel + " ]");
                return sb.ToString();
            }
        }

        public override string Answer(string line)
        {
            var chosen = _buttons.FirstOrDefault(b => Same(b, line));
            if (chosen == null && int.TryParse(line.Trim(), out var n) && n >= 1 && n <= _buttons.Count)
                chosen = _buttons[n - 1];
            if (chosen == null && (Same(line, _args.Cancel) || Matcher.Normalize(line) == "back"))
                chosen = _args.Cancel;
            else if (chosen == null)
                return "answer with one of the buttons (text or number)";
            _args.SetResult(chosen);
            return null;
        }
    }

    internal sealed class PromptQuestion : Question
    {
        readonly PromptArguments _args;

        public PromptQuestion(PromptArguments args) { _args = args; }

        public override string Text
        {
            get
            {
                var sb = new StringBuilder("[prompt] " + _args.Title);
                if (!string.IsNullOrEmpty(_args.Message))
                    sb.Append("\n  " + _args.Message.Replace("\n", "\n  "));
                var hints = new List<string>();
                if (!string.IsNullOrEmpty(_args.Placeholder))
                    hints.Add("hint: " + _args.Placeholder);
                if (!string.IsNullOrEmpty(_args.InitialValue))
                    hints.Add("value: " + _args.InitialValue);
                hints.Add($"[ {_args.Accept} ] with text, [ {_args.Cancel} ] with an empty line");
                sb.Append("\n  (" + string.Join("; ", hints) + ")");
                return sb.ToString();
            }
        }

        public override string Answer(string line)
        {
            // An empty line resolves the prompt to null, the same as pressing its cancel button,
            // so an empty answer can never be accepted here; in Xamarin.Forms, accepting a prompt
            // with an empty field gives an empty string.
            if (line.Length == 0)
                _args.SetResult(null);
            else
                _args.SetResult(_args.MaxLength > 0 && line.Length > _args.MaxLength ? line.Substring(0, _args.MaxLength) : line);
            return null;
        }
    }
}
