// Stand-in for Xamarin.Forms' Android renderers: plain replacement that shows the page on top as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.Stubs
{
    internal enum ItemKind { Label, Input, Button, Toolbar, Tappable, Picker, Switch, Check, Radio, Date, Image, Row }

    /// <summary>One thing on the screen a command can act on (or read).</summary>
    internal sealed class ScreenItem
    {
        public ItemKind Kind;
        public object Target;
        public string Name;
        public readonly List<(string key, int weight)> Keys = new List<(string, int)>();
        public int Depth;
        public int Order;
        public bool Enabled = true;
        public string Label;
        // Rows.
        public int Row;
        public Element List;
        public int Group = -1;
        public int Index;
        public object Item;
        public Cell Cell;
        public View RowView;

        public void Key(string key, int weight)
        {
            if (!string.IsNullOrWhiteSpace(key))
                Keys.Add((key, weight));
        }
    }

    internal static class Matcher
    {
        public static string Normalize(string s)
        {
            if (s == null)
                return "";
            var sb = new StringBuilder();
            foreach (var c in s.Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(char.ToLowerInvariant(c));
            return string.Join(" ", sb.ToString().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>The best item for text: exact key, then a key starting with it, then containing it;
        /// heavier keys first, then the innermost, then the first on the screen.</summary>
        public static ScreenItem Best(IEnumerable<ScreenItem> items, string text)
        {
            var t = Normalize(text);
            if (t.Length == 0)
                return null;
            ScreenItem best = null;
            int bestScore = 0;
            foreach (var item in items)
            {
                foreach (var (key, weight) in item.Keys)
                {
                    var k = Normalize(key);
                    int score = k == t ? 300 : k.StartsWith(t) ? 200 : k.Contains(t) ? 100 : 0;
                    if (score == 0)
                        continue;
                    score += weight * 10;
                    if (score > bestScore || (score == bestScore && best != null && item.Depth > best.Depth && weight <= 2))
                    {
                        best = item;
                        bestScore = score;
                    }
                }
            }
            return best;
        }
    }

    /// <summary>Walks the page on top in layout order and writes what a person would see.</summary>
    internal sealed class ScreenView
    {
        static readonly Assembly FormsAssembly = typeof(Element).Assembly;
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        readonly Dictionary<object, string> _names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
        readonly HashSet<object> _owners = new HashSet<object>(ReferenceEqualityComparer.Instance);
        List<string> _out = new List<string>();
        int _rows;
        string _lastLabel;

        public readonly List<ScreenItem> Items = new List<ScreenItem>();
        public string Text { get; private set; }

        public static ScreenView Build(Page root, string mark)
        {
            var view = new ScreenView();
            view.Show(root, mark);
            return view;
        }

        void Show(Page root, string mark)
        {
            if (root == null)
            {
                Text = "=== (no page) ===";
                return;
            }
            var chain = new List<Page>();
            for (Page p = root; p != null; p = p is IPageContainer<Page> c ? c.CurrentPage : null)
                chain.Add(p);
            var leaf = chain[chain.Count - 1];
            foreach (var p in chain)
                Names(p);
            var title = string.IsNullOrEmpty(leaf.Title) ? "" : leaf.Title + " ";
            var marks = new List<string> { leaf.GetType().Name };
            if (mark != null)
                marks.Add(mark);
            if (chain.Any(p => p.IsBusy))
                marks.Add("busy");
            _out.Add($"=== {title}[{string.Join(", ", marks)}] ===");

            var toolbar = new List<string>();
            foreach (var p in chain)
                foreach (var t in p.ToolbarItems)
                {
                    var item = Add(ItemKind.Toolbar, t, 0);
                    item.Key(t.Text, 5);
                    item.Key(FileOf(t.IconImageSource), 4);
                    item.Enabled = t.IsEnabled;
                    toolbar.Add("[ " + (t.Text ?? item.Name ?? FileOf(t.IconImageSource) ?? "?") + " ]" + (t.IsEnabled ? "" : " (disabled)"));
                }
            if (toolbar.Count > 0)
                _out.Add("toolbar: " + string.Join(" ", toolbar));
            if (leaf is ContentPage cp && cp.Content != null)
                Walk(cp.Content, 1);
            Text = string.Join("\n", _out);
        }

        /// <summary>x:Name names: XamlG makes them fields of the page (or of a XAML content view).</summary>
        void Names(object owner)
        {
            if (!_owners.Add(owner))
                return;
            for (var t = owner.GetType(); t != null && t.Assembly != FormsAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Element).IsAssignableFrom(f.FieldType))
                        continue;
                    var value = f.GetValue(owner);
                    var name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                    if (value != null && value != owner && !_names.ContainsKey(value))
                        _names[value] = name;
                }
        }

        ScreenItem Add(ItemKind kind, object target, int depth)
        {
            var item = new ScreenItem { Kind = kind, Target = target, Depth = depth, Order = Items.Count };
            if (_names.TryGetValue(target, out var name))
                item.Name = name;
            else if (target is Element e && !string.IsNullOrEmpty(e.AutomationId))
                item.Name = e.AutomationId;
            item.Key(item.Name, 5);
            item.Label = _lastLabel;
            _lastLabel = null;
            if (target is VisualElement ve)
                item.Enabled = ve.IsEnabled;
            Items.Add(item);
            return item;
        }

        void Line(ScreenItem item, string text)
        {
            _out.Add("  " + text + (item != null && !item.Enabled ? " (disabled)" : ""));
        }

        /// <summary>The label just before an input names it too.</summary>
        static void Labelled(ScreenItem item) => item.Key(item.Label, 3);

        static string Named(string kind, ScreenItem item) => item.Name == null ? kind : kind + " " + item.Name;

        void Walk(Element e, int depth)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            if (e.GetType().Assembly != FormsAssembly)
                Names(e);
            bool tappable = e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            ScreenItem item;
            switch (e)
            {
                case Label label:
                    var text = LabelText(label);
                    if (string.IsNullOrEmpty(text))
                        return;
                    if (tappable)
                    {
                        item = Add(ItemKind.Tappable, e, depth);
                        item.Key(text, 5);
                        Line(item, "[ " + text + " ]");
                    }
                    else
                    {
                        item = Add(ItemKind.Label, e, depth);
                        item.Key(text, 5);
                        Line(null, text.Replace("\n", "\n  "));
                        _lastLabel = text;
                    }
                    return;
                case Button button:
                    item = Add(ItemKind.Button, e, depth);
                    var bt = button.Text == null ? null : button.UpdateFormsText(button.Text, button.TextTransform);
                    item.Key(bt, 5);
                    item.Key(FileOf(button.ImageSource), 3);
                    Line(item, "[ " + (bt ?? item.Name ?? FileOf(button.ImageSource) ?? "button") + " ]");
                    return;
                case ImageButton ib:
                    item = Add(ItemKind.Button, e, depth);
                    item.Key(FileOf(ib.Source), 4);
                    Line(item, "[ " + string.Join(": ", new[] { item.Name, FileOf(ib.Source) }.Where(s => s != null).DefaultIfEmpty("image button")) + " ]");
                    return;
                case InputView input:
                    item = Add(ItemKind.Input, e, depth);
                    item.Key(input.Placeholder, 4);
                    Labelled(item);
                    var value = input.Text ?? "";
                    if (input is Entry entry && entry.IsPassword)
                        value = new string('*', value.Length);
                    var kind = input is Editor ? "editor" : input is SearchBar ? "search" : "entry";
                    Line(item, Named(kind, item) + (string.IsNullOrEmpty(input.Placeholder) ? "" : $" ({input.Placeholder})") + " = " + value);
                    return;
                case Picker picker:
                    item = Add(ItemKind.Picker, e, depth);
                    item.Key(picker.Title, 4);
                    Labelled(item);
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    Line(item, Named("picker", item) + (string.IsNullOrEmpty(picker.Title) ? "" : $" ({picker.Title})") + " = " + selected + "   {" + string.Join(" | ", picker.Items) + "}");
                    return;
                case DatePicker date:
                    item = Add(ItemKind.Date, e, depth);
                    Labelled(item);
                    Line(item, Named("date", item) + " = " + date.Date.ToString("yyyy-MM-dd"));
                    return;
                case Switch sw:
                    item = Add(ItemKind.Switch, e, depth);
                    Labelled(item);
                    Line(item, Named("switch", item) + " = " + (sw.IsToggled ? "on" : "off"));
                    return;
                case CheckBox box:
                    item = Add(ItemKind.Check, e, depth);
                    Labelled(item);
                    var boxLabel = StringProp(e, "Label");
                    item.Key(boxLabel, 5);
                    Line(item, (box.IsChecked ? "[x] " : "[ ] ") + (item.Name ?? boxLabel ?? "check box"));
                    return;
                case RadioButton radio:
                    item = Add(ItemKind.Radio, e, depth);
                    var content = radio.Content as string ?? radio.ContentAsString();
                    item.Key(content, 5);
                    Line(item, (radio.IsChecked ? "(o) " : "( ) ") + (content ?? item.Name));
                    return;
                case Image image:
                    var file = FileOf(image.Source);
                    var rotulo = _lastLabel;        // an icon beside an input leaves the label to the input
                    if (file == null)
                        return;
                    if (tappable)
                    {
                        item = Add(ItemKind.Tappable, e, depth);
                        item.Key(file, 4);
                        Line(item, "[ image: " + file + " ]");
                    }
                    else
                    {
                        item = Add(ItemKind.Image, e, depth);
                        item.Key(file, 4);
                        Line(null, "image: " + file);
                    }
                    _lastLabel = rotulo;
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Line(null, "(working...)");
                    return;
                case ListView list:
                    _out.Add("  list" + (_names.TryGetValue(list, out var listName) ? " " + listName : "") + ":");
                    ShowList(list, depth);
                    return;
                case ItemsView items:
                    _out.Add("  list" + (_names.TryGetValue(items, out var itemsName) ? " " + itemsName : "") + ":");
                    ShowItems(items, depth);
                    return;
            }

            // Stand-in controls: a Text with IsChecked is a check box, with a Command or
            // SendClicked() a button, and a settable Text alone an input.
            var type = e.GetType();
            var textProp = type.GetProperty("Text", typeof(string));
            if (textProp != null && !(e is Layout))
            {
                var t = (string)textProp.GetValue(e);
                if (type.GetProperty("IsChecked", typeof(bool)) is PropertyInfo isChecked)
                {
                    bool radio = type.Name.Contains("Radio");
                    item = Add(radio ? ItemKind.Radio : ItemKind.Check, e, depth);
                    item.Key(t, 5);
                    var on = (bool)isChecked.GetValue(e);
                    Line(item, (radio ? (on ? "(o) " : "( ) ") : (on ? "[x] " : "[ ] ")) + (t ?? item.Name));
                    return;
                }
                if (type.GetMethod("SendClicked", Type.EmptyTypes) != null || type.GetProperty("Command", typeof(ICommand)) != null)
                {
                    item = Add(ItemKind.Button, e, depth);
                    item.Key(t, 5);
                    Line(item, "[ " + (t ?? item.Name ?? type.Name) + " ]");
                    return;
                }
                if (textProp.CanWrite)
                {
                    item = Add(ItemKind.Input, e, depth);
                    var hint = StringProp(e, "Placeholder") ?? StringProp(e, "PlaceholderText") ?? StringProp(e, "LabelText");
                    item.Key(hint, 4);
                    Labelled(item);
                    Line(item, Named(type.Name, item) + (hint == null ? "" : $" ({hint})") + " = " + t);
                    return;
                }
            }

            if (tappable)
            {
                // A tappable frame or layout: one line when it only holds texts and images.
                item = Add(ItemKind.Tappable, e, depth);
                var outer = _out;
                _out = new List<string>();
                int first = Items.Count;
                WalkChildren(e, depth + 1);
                var inner = Items.Skip(first).ToList();
                var lines = _out;
                _out = outer;
                foreach (var i in inner)
                    foreach (var (key, _) in i.Keys)
                        item.Key(key, 2);
                if (inner.All(i => i.Kind == ItemKind.Label || i.Kind == ItemKind.Image))
                    Line(item, "[ " + string.Join(" | ", lines.Select(l => l.Trim()).DefaultIfEmpty(item.Name ?? "tap")) + " ]");
                else
                {
                    Line(item, "[ " + (item.Name ?? "tap") + " ] holds:");
                    _out.AddRange(lines);
                }
                return;
            }
            WalkChildren(e, depth + 1);
        }

        void WalkChildren(Element e, int depth)
        {
            IEnumerable<Element> children = e.LogicalChildren;
            if (e is Grid)
                children = children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c));
            foreach (var child in children.ToList())
                Walk(child, depth);
        }

        void ShowList(ListView list, int depth)
        {
            if (list.HeaderElement is View header)
                Walk(header, depth + 1);
            else if (list.Header is string h)
                _out.Add("  " + h);
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    var head = group.HeaderContent == null ? null : RowText(group.HeaderContent, null, depth);
                    _out.Add("  -- " + (head ?? group.Name ?? "") + " --");
                    for (int i = 0; i < group.Count; i++)
                        Row(list, g, i, group[i], group[i].BindingContext, depth, list.SelectedItem);
                }
            }
            else
            {
                for (int i = 0; i < templated.Count; i++)
                    Row(list, -1, i, templated[i], templated[i].BindingContext, depth, list.SelectedItem);
            }
            if (list.FooterElement is View footer)
                Walk(footer, depth + 1);
            else if (list.Footer is string f)
                _out.Add("  " + f);
        }

        void ShowItems(ItemsView items, int depth)
        {
            var views = ItemViews.GetOrCreateValue(items);
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            foreach (var stale in views.Keys.Where(k => !source.Contains(k)).ToList())
            {
                items.RemoveLogicalChild(views[stale]);
                views.Remove(stale);
            }
            if (source.Count == 0)
            {
                if (items.EmptyView is View emptyView)
                    Walk(emptyView, depth + 1);
                else if (items.EmptyView != null)
                    _out.Add("  " + items.EmptyView);
                return;
            }
            var selectable = items as SelectableItemsView;
            for (int i = 0; i < source.Count; i++)
            {
                var data = source[i];
                if (data != null && !views.TryGetValue(data, out _))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(data, items) : items.ItemTemplate;
                    if (template?.CreateContent() is View created)
                    {
                        created.BindingContext = data;
                        // A view is made for every item in the source and kept for each data
                        // object until that object leaves ItemsSource, whereas Android's
                        // CollectionView builds views only for the rows on screen and recycles
                        // them as the list scrolls.
                        items.AddLogicalChild(created);
                        views[data] = created;
                    }
                }
                View rowView = data == null ? null : views.GetValueOrDefault(data);
                var selected = selectable != null && (Equals(selectable.SelectedItem, data) || (selectable.SelectedItems?.Contains(data) ?? false));
                var item = Add(ItemKind.Row, data ?? "", depth);
                item.Row = ++_rows;
                item.List = items;
                item.Index = i;
                item.Item = data;
                item.RowView = rowView;
                var text = rowView == null ? data?.ToString() : Inline(rowView, depth + 1);
                item.Key(text, 1);
                _out.Add($"    [{item.Row}] {text}" + (selected ? " (selected)" : ""));
            }
        }

        void Row(ListView list, int group, int index, Cell cell, object data, int depth, object selectedItem)
        {
            var item = Add(ItemKind.Row, cell, depth);
            item.Row = ++_rows;
            item.List = list;
            item.Group = group;
            item.Index = index;
            item.Cell = cell;
            item.Item = data;
            var text = RowText(cell, item, depth);
            item.Key(text, 1);
            _out.Add($"    [{item.Row}] {text}" + (data != null && Equals(selectedItem, data) ? " (selected)" : ""));
        }

        string RowText(Cell cell, ScreenItem row, int depth)
        {
            switch (cell)
            {
                case TextCell text:
                    return text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " - " + text.Detail);
                case SwitchCell sw:
                    return sw.Text + ": " + (sw.On ? "on" : "off");
                case EntryCell entry:
                    return entry.Label + ": " + entry.Text;
                case ViewCell vc when vc.View != null:
                    return Inline(vc.View, depth + 1);
                default:
                    return cell.BindingContext?.ToString();
            }
        }

        /// <summary>A row's view on one line; what can be acted on in it stays reachable.</summary>
        string Inline(View view, int depth)
        {
            var outer = _out;
            _out = new List<string>();
            Walk(view, depth);
            var text = string.Join(" | ", _out.Select(l => l.Trim()));
            _out = outer;
            return text;
        }

        static string LabelText(Label label)
        {
            string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            return text == null ? null : label.UpdateFormsText(text, label.TextTransform);
        }

        static string StringProp(object o, string name) => o.GetType().GetProperty(name, typeof(string))?.GetValue(o) as string;

        static string FileOf(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case null: return null;
                default: return "(" + source.GetType().Name + ")";
            }
        }
    }
}
