// Stand-in for the Plugin.InputKit package (not served here): only the members the app uses.
// RadioButton is Forms' own RadioButton (so screens that know Forms show and check it) with the
// package's Text and TextFontSize; RadioButtonGroupView is a StackLayout that treats every
// RadioButton inside it (at any depth, in layout order) as one group: checking one unchecks the
// others and sets SelectedIndex, and setting SelectedIndex checks that button.
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButton : Xamarin.Forms.RadioButton
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton), null,
                propertyChanged: (b, o, n) => ((RadioButton)b).Content = n);
        public static readonly BindableProperty TextFontSizeProperty =
            BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(RadioButton), -1.0,
                propertyChanged: (b, o, n) => ((RadioButton)b).FontSize = (double)n);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        [TypeConverter(typeof(FontSizeConverter))]
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
    }

    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadioButtonGroupView), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).ApplySelection());

        readonly List<RadioButton> watched = new List<RadioButton>();
        bool applying;

        public RadioButtonGroupView()
        {
            DescendantAdded += (s, e) => { if (e.Element is RadioButton rb) Watch(rb); };
            DescendantRemoved += (s, e) => { if (e.Element is RadioButton rb) Unwatch(rb); };
        }

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public object SelectedItem
        {
            get
            {
                var buttons = Buttons();
                int i = SelectedIndex;
                return i >= 0 && i < buttons.Count ? buttons[i].Value ?? buttons[i].Text : null;
            }
        }

        public event System.EventHandler SelectedItemChanged;

        /// <summary>The group's radio buttons in layout order (depth first).</summary>
        public IList<RadioButton> Buttons()
        {
            var list = new List<RadioButton>();
            Collect(this, list);
            return list;
        }

        static void Collect(Element parent, List<RadioButton> into)
        {
            foreach (var child in ((IElementController)parent).LogicalChildren)
            {
                if (child is RadioButton rb) into.Add(rb);
                else Collect(child, into);
            }
        }

        void Watch(RadioButton rb)
        {
            if (watched.Contains(rb)) return;
            watched.Add(rb);
            rb.CheckedChanged += OnButtonCheckedChanged;
            // A button added after the index was set takes its state from the index.
            if (SelectedIndex >= 0) ApplySelection();
        }

        void Unwatch(RadioButton rb)
        {
            watched.Remove(rb);
            rb.CheckedChanged -= OnButtonCheckedChanged;
        }

        void OnButtonCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (applying || !e.Value) return;
            var buttons = Buttons();
            int index = buttons.IndexOf((RadioButton)sender);
            if (index < 0) return;
            applying = true;
            try
            {
                foreach (var other in buttons)
                    if (other != sender && other.IsChecked) other.IsChecked = false;
            }
            finally { applying = false; }
            if (SelectedIndex != index)
                SelectedIndex = index; // ApplySelection then finds the buttons already right
            else
                SelectedItemChanged?.Invoke(this, System.EventArgs.Empty);
        }

        void ApplySelection()
        {
            if (applying) return;
            var buttons = Buttons();
            int index = SelectedIndex;
            applying = true;
            try
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    bool check = i == index;
                    if (buttons[i].IsChecked != check) buttons[i].IsChecked = check;
                }
            }
            finally { applying = false; }
            SelectedItemChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }
}

namespace Plugin.InputKit.Shared.Dialogs
{
    // The app only has `using Plugin.InputKit.Shared.Dialogs;` (DetalheSaidaViewModel.cs) and
    // calls nothing in it; this marker makes the namespace exist.
    internal static class NamespaceMarker { }
}
