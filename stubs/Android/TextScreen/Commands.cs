// Stand-in for the person's fingers on the phone: the text screen's commands, plain replacements for touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Speech;
using Xamarin.Forms;

namespace quabeTro.Stubs
{
    public sealed partial class TextScreen
    {
        const string Help = "commands: tap <text|name>, type <name|placeholder|label> <text>, pick <picker> <item>, check <name> on|off, date <name> <yyyy-mm-dd>, row <n>, back, scan <code>, say <text>, photo <file>, wait <text>, quit";

        /// <summary>Runs one input line on the UI thread: the dialog in front takes it, else it is a command.</summary>
        void Execute(string line)
        {
            var question = TopQuestion;
            if (question != null)
            {
                Answer(question, line);
                return;
            }
            var trimmed = line.Trim();
            if (trimmed.Length == 0)
                return;
            int space = trimmed.IndexOf(' ');
            var command = (space < 0 ? trimmed : trimmed.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : trimmed.Substring(space + 1).Trim();
            switch (command)
            {
                case "tap": TapCommand(rest); break;
                case "type": TypeCommand(rest); break;
                case "pick": PickCommand(rest); break;
                case "check": CheckCommand(rest); break;
                case "date": DateCommand(rest); break;
                case "row": RowCommand(rest); break;
                case "back": BackCommand(); break;
                case "scan": DeviceInput("scan", "[scanner] read ", rest); break;
                case "photo": DeviceInput("photo", "[camera] photo ", rest); break;
                case "say": SayCommand(rest); break;
                default: Print($"[error] unknown command \"{command}\"; {Help}"); break;
            }
        }

        void Error(string text) => Print("[error] " + text);

        static bool Is(ScreenItem item, params ItemKind[] kinds) => kinds.Contains(item.Kind);

        /// <summary>Splits "target value" where both may hold spaces: the longest start that names
        /// one of the items (exactly, else loosely), or a "quoted" start.</summary>
        static (ScreenItem item, string value) Split(List<ScreenItem> items, string rest, bool valueIsLastWord)
        {
            if (rest.StartsWith("\""))
            {
                int close = rest.IndexOf('"', 1);
                if (close > 0)
                    return (Matcher.Best(items, rest.Substring(1, close - 1)), rest.Substring(close + 1).Trim());
            }
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (valueIsLastWord)
                return words.Length < 2 ? (null, null) : (Matcher.Best(items, string.Join(" ", words.Take(words.Length - 1))), words[words.Length - 1]);
            foreach (var exact in new[] { true, false })
                for (int k = words.Length; k >= 1; k--)
                {
                    var target = string.Join(" ", words.Take(k));
                    var found = Matcher.Best(items, target);
                    if (found != null && (!exact || found.Keys.Any(key => Matcher.Normalize(key.key) == Matcher.Normalize(target))))
                        return (found, string.Join(" ", words.Skip(k)));
                }
            return (null, null);
        }

        void TapCommand(string rest)
        {
            var items = BuildView().Items.Where(i => Is(i, ItemKind.Button, ItemKind.Toolbar, ItemKind.Tappable, ItemKind.Radio, ItemKind.Check, ItemKind.Switch, ItemKind.Row)).ToList();
            var item = Matcher.Best(items, rest);
            if (item == null)
            {
                Error($"nothing to tap called \"{rest}\"");
                return;
            }
            if (!item.Enabled)
            {
                Print($"[tap] \"{rest}\" is disabled");
                return;
            }
            switch (item.Target)
            {
                case Button button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    imageButton.SendPressed();
                    imageButton.SendReleased();
                    imageButton.SendClicked();
                    return;
                case ToolbarItem toolbarItem:
                    ((IMenuItemController)toolbarItem).Activate();
                    return;
            }
            switch (item.Kind)
            {
                case ItemKind.Row: TapRow(item); return;
                case ItemKind.Radio: SetChecked(item, true); return;
                case ItemKind.Check:
                case ItemKind.Switch: SetChecked(item, !IsOn(item.Target)); return;
                case ItemKind.Button: ClickStandIn(item.Target); return;
                default: SendTapped((View)item.Target); return;
            }
        }

        static bool SendTapped(View view)
        {
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            foreach (var tap in taps)
                tap.SendTapped(view);
            return taps.Count > 0;
        }

        /// <summary>A stand-in control that acts as a button: its SendClicked(), else its Command.</summary>
        static void ClickStandIn(object target)
        {
            var send = target.GetType().GetMethod("SendClicked", Type.EmptyTypes);
            if (send != null)
            {
                send.Invoke(target, null);
                return;
            }
            var command = target.GetType().GetProperty("Command", typeof(ICommand))?.GetValue(target) as ICommand;
            var parameter = target.GetType().GetProperty("CommandParameter")?.GetValue(target);
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        static void Focus(Element element, bool focused)
        {
            if (element is VisualElement)
                element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        static void SetValue(Element element, string property, object value)
        {
            var field = element.GetType().GetField(property + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (field?.GetValue(null) is BindableProperty bp)
                ((IElementController)element).SetValueFromRenderer(bp, value);
            else
                element.GetType().GetProperty(property)?.SetValue(element, value);
        }

        /// <summary>Typing as the soft keyboard does: focus, clear, one key at a time (masks and
        /// limits see every key), then the done key (Completed) and focus leaving.</summary>
        void TypeCommand(string rest)
        {
            var (item, text) = Split(BuildView().Items.Where(i => i.Kind == ItemKind.Input).ToList(), rest, false);
            if (item == null)
            {
                Error($"no field found in \"{rest}\"");
                return;
            }
            if (!item.Enabled)
            {
                Print("[type] the field is disabled");
                return;
            }
            var element = (Element)item.Target;
            Focus(element, true);
            if (element is InputView input)
            {
                var controller = (IElementController)input;
                if (!string.IsNullOrEmpty(input.Text))
                    controller.SetValueFromRenderer(InputView.TextProperty, "");
                foreach (var c in text)
                {
                    var next = (input.Text ?? "") + c;
                    if (next.Length > input.MaxLength)
                        break;
                    controller.SetValueFromRenderer(InputView.TextProperty, next);
                }
                switch (input)
                {
                    case Entry entry: entry.SendCompleted(); break;
                    case Editor editor: editor.SendCompleted(); break;
                    case SearchBar search: ((ISearchBarController)search).OnSearchButtonPressed(); break;
                }
            }
            else
            {
                SetValue(element, "Text", text);
                element.GetType().GetMethod("SendCompleted", Type.EmptyTypes)?.Invoke(element, null);
            }
            Focus(element, false);
        }

        void PickCommand(string rest)
        {
            var (item, value) = Split(BuildView().Items.Where(i => i.Kind == ItemKind.Picker).ToList(), rest, false);
            if (item == null || string.IsNullOrEmpty(value))
            {
                Error($"say which picker and which item: pick <picker> <item>");
                return;
            }
            var picker = (Picker)item.Target;
            var choices = picker.Items.Select((text, index) => new ScreenItem { Index = index, Keys = { (text, 0) } }).ToList();
            var choice = Matcher.Best(choices, value);
            if (choice == null)
            {
                Error($"no \"{value}\" in the picker: {string.Join(" | ", picker.Items)}");
                return;
            }
            Focus(picker, true);
            ((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, choice.Index);
            Focus(picker, false);
        }

        static bool IsOn(object target)
        {
            switch (target)
            {
                case Switch sw: return sw.IsToggled;
                case CheckBox box: return box.IsChecked;
                case RadioButton radio: return radio.IsChecked;
                default: return (bool)(target.GetType().GetProperty("IsChecked")?.GetValue(target) ?? false);
            }
        }

        void SetChecked(ScreenItem item, bool on)
        {
            var element = (Element)item.Target;
            switch (element)
            {
                case Switch _: ((IElementController)element).SetValueFromRenderer(Switch.IsToggledProperty, on); return;
                case CheckBox _: ((IElementController)element).SetValueFromRenderer(CheckBox.IsCheckedProperty, on); return;
                case RadioButton _:
                    if (on)
                        ((IElementController)element).SetValueFromRenderer(RadioButton.IsCheckedProperty, true);
                    else
                        Print("[check] a radio button goes off when another one is chosen");
                    return;
            }
            // A stand-in check box or radio button: tapped as a finger would, else set.
            if (IsOn(element) != on && element is View view)
                SendTapped(view);
            if (IsOn(element) != on)
                SetValue(element, "IsChecked", on);
        }

        void CheckCommand(string rest)
        {
            var (item, value) = Split(BuildView().Items.Where(i => Is(i, ItemKind.Switch, ItemKind.Check, ItemKind.Radio)).ToList(), rest, true);
            var v = value?.ToLowerInvariant();
            bool? on = v == "on" || v == "yes" || v == "true" ? true : v == "off" || v == "no" || v == "false" ? false : null;
            if (item == null || on == null)
            {
                Error("check <name> on|off");
                return;
            }
            if (!item.Enabled)
            {
                Print("[check] it is disabled");
                return;
            }
            SetChecked(item, on.Value);
        }

        void DateCommand(string rest)
        {
            var (item, value) = Split(BuildView().Items.Where(i => i.Kind == ItemKind.Date).ToList(), rest, true);
            if (item == null || !DateTime.TryParseExact(value, new[] { "yyyy-MM-dd", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                Error("date <name> <yyyy-mm-dd>");
                return;
            }
            var picker = (DatePicker)item.Target;
            Focus(picker, true);
            ((IElementController)picker).SetValueFromRenderer(DatePicker.DateProperty, date);
            Focus(picker, false);
        }

        void RowCommand(string rest)
        {
            var item = int.TryParse(rest, out var n) ? BuildView().Items.FirstOrDefault(i => i.Kind == ItemKind.Row && i.Row == n) : null;
            if (item == null)
            {
                Error($"no row {rest}");
                return;
            }
            TapRow(item);
        }

        /// <summary>A finger on a list row: ListView's own row tap; in a CollectionView the row's
        /// tap gestures, then the selection (SelectionChanged, SelectionChangedCommand).</summary>
        static void TapRow(ScreenItem item)
        {
            if (item.List is ListView list)
            {
                if (item.Group >= 0)
                    list.NotifyRowTapped(item.Group, item.Index, item.Cell);
                else
                    list.NotifyRowTapped(item.Index, item.Cell);
                return;
            }
            if (item.RowView != null)
            {
                var tappable = new[] { item.RowView }.Concat(item.RowView.Descendants().OfType<View>())
                    .FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                if (tappable != null)
                    SendTapped(tappable);
            }
            if (item.List is SelectableItemsView selectable)
            {
                if (selectable.SelectionMode == SelectionMode.Single)
                    selectable.SelectedItem = item.Item;
                else if (selectable.SelectionMode == SelectionMode.Multiple)
                {
                    if (selectable.SelectedItems.Contains(item.Item))
                        selectable.SelectedItems.Remove(item.Item);
                    else
                        selectable.SelectedItems.Add(item.Item);
                }
            }
        }

        /// <summary>The back key: it closes an activity started for a result (the recognizer
        /// gives Canceled), else goes to the activity as on Android.</summary>
        void BackCommand()
        {
            if (_request != null)
            {
                Print("[activity] cancelled");
                DeliverResult(Result.Canceled, null);
                return;
            }
            Activity?.OnBackPressed();
        }

        void DeviceInput(string kind, string print, string value)
        {
            if (value.Length == 0)
            {
                Error(kind + " <value>");
                return;
            }
            switch (kind)
            {
                case "scan": Devices.LastScan = value; break;
                case "say": Devices.LastSpeech = value; break;
                case "photo": Devices.LastPhoto = value; break;
            }
            if (print != null)
                Print(print + value);
            Devices.Raise(kind, value);
            MessagingCenter.Send<object, string>(this, "Stub." + char.ToUpperInvariant(kind[0]) + kind.Substring(1), value);
        }

        /// <summary>The microphone: the waiting speech recognizer gets the text as its result.</summary>
        void SayCommand(string text)
        {
            if (text.Length == 0)
            {
                Error("say <text>");
                return;
            }
            DeviceInput("say", null, text);
            if (_request == null || _request.Intent.Action != RecognizerIntent.ActionRecognizeSpeech)
            {
                Print("[microphone] nothing is listening");
                return;
            }
            Print("[microphone] heard: " + text);
            var data = new Intent();
            // The result list always holds exactly one entry, the typed text, whereas Android's
            // speech recognizer can return several ranked candidates in ExtraResults.
            data.PutStringArrayListExtra(RecognizerIntent.ExtraResults, new List<string> { text });
            DeliverResult(Result.Ok, data);
        }
    }
}
