// Stand-in for the DevExpress.XamarinForms.Editors package (not served here): only the members the app calls.
// The editors are Forms' own controls underneath (TextEdit an Entry, SimpleButton a Button, CheckEdit
// a CheckBox) so screens that know Forms show and drive them. TextEdit's Mask is applied for real:
// the Entry shows the masked text and TextEdit.Text holds the typed characters without the literals.
using System.Text;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/editors", "DevExpress.XamarinForms.Editors")]

namespace DevExpress.XamarinForms.Editors
{
    public enum BoxMode { Filled, Outlined }

    public enum IconVisibility { Auto, Always, Never }

    public class TextEdit : Entry
    {
        /// <summary>The editor's value: what was typed, without the mask's literals.</summary>
        public static new readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEdit), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((TextEdit)b).SyncFromValue());
        public static readonly BindableProperty MaskProperty =
            BindableProperty.Create(nameof(Mask), typeof(string), typeof(TextEdit), null,
                propertyChanged: (b, o, n) => ((TextEdit)b).SyncFromValue());
        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(TextEdit), null,
                propertyChanged: (b, o, n) => ((TextEdit)b).Placeholder = (string)n);
        public static readonly BindableProperty HelpTextProperty =
            BindableProperty.Create(nameof(HelpText), typeof(string), typeof(TextEdit), null);
        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(TextEdit), null);
        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(TextEdit), false);
        public static readonly BindableProperty BoxModeProperty =
            BindableProperty.Create(nameof(BoxMode), typeof(BoxMode), typeof(TextEdit), BoxMode.Filled);
        public static readonly BindableProperty StartIconProperty =
            BindableProperty.Create(nameof(StartIcon), typeof(ImageSource), typeof(TextEdit), null);
        public static readonly BindableProperty ClearIconVisibilityProperty =
            BindableProperty.Create(nameof(ClearIconVisibility), typeof(IconVisibility), typeof(TextEdit), IconVisibility.Auto);
        public static readonly BindableProperty TextHorizontalAlignmentProperty =
            BindableProperty.Create(nameof(TextHorizontalAlignment), typeof(TextAlignment), typeof(TextEdit), TextAlignment.Start,
                propertyChanged: (b, o, n) => ((TextEdit)b).HorizontalTextAlignment = (TextAlignment)n);
        public static readonly BindableProperty TextFontSizeProperty =
            BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(TextEdit), -1.0,
                propertyChanged: (b, o, n) => ((TextEdit)b).FontSize = (double)n);
        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(TextEdit), -1.0);

        bool syncing;

        public TextEdit()
        {
            // What is typed into the Entry (by a person or a test) goes through the mask.
            base.TextChanged += (s, e) => SyncFromEntry();
        }

        public new string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        /// <summary>DevExpress mask: 0 digit, 9 optional digit, # digit or sign, L letter, ? optional letter,
        /// A letter or digit, a optional letter or digit, &amp; any character, C optional any; \x is a
        /// literal x; every other character is a literal.</summary>
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
        public string HelpText { get => (string)GetValue(HelpTextProperty); set => SetValue(HelpTextProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public BoxMode BoxMode { get => (BoxMode)GetValue(BoxModeProperty); set => SetValue(BoxModeProperty, value); }
        public ImageSource StartIcon { get => (ImageSource)GetValue(StartIconProperty); set => SetValue(StartIconProperty, value); }
        public IconVisibility ClearIconVisibility { get => (IconVisibility)GetValue(ClearIconVisibilityProperty); set => SetValue(ClearIconVisibilityProperty, value); }
        public TextAlignment TextHorizontalAlignment { get => (TextAlignment)GetValue(TextHorizontalAlignmentProperty); set => SetValue(TextHorizontalAlignmentProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double LabelFontSize { get => (double)GetValue(LabelFontSizeProperty); set => SetValue(LabelFontSizeProperty, value); }

        void SyncFromValue()
        {
            if (syncing) return;
            string value = Unmask(Mask, Text);
            syncing = true;
            try
            {
                if (value != Text) Text = value;
                string shown = ApplyMask(Mask, value);
                if (base.Text != shown) base.Text = shown;
            }
            finally { syncing = false; }
        }

        void SyncFromEntry()
        {
            if (syncing) return;
            string value = Unmask(Mask, base.Text);
            syncing = true;
            try
            {
                string shown = ApplyMask(Mask, value);
                if (base.Text != shown) base.Text = shown;
                if (Text != value) Text = value;
            }
            finally { syncing = false; }
        }

        static bool IsPlaceholder(char m) => "09#L?Aa&C".IndexOf(m) >= 0;

        static bool Fits(char m, char c)
        {
            switch (m)
            {
                case '0': case '9': return char.IsDigit(c);
                case '#': return char.IsDigit(c) || c == '+' || c == '-';
                case 'L': case '?': return char.IsLetter(c);
                case 'A': case 'a': return char.IsLetterOrDigit(c);
                default: return !char.IsControl(c); // & and C
            }
        }

        /// <summary>The characters of <paramref name="text"/> that fill the mask's places, in order;
        /// literals and characters that fit no place are dropped, and so is anything past the last place.</summary>
        internal static string Unmask(string mask, string text)
        {
            if (string.IsNullOrEmpty(mask) || text == null) return text;
            var value = new StringBuilder();
            int m = 0;
            foreach (char c in text)
            {
                // Move to the next place in the mask, passing its literals.
                while (m < mask.Length && !IsPlaceholder(mask[m]))
                    m += mask[m] == '\\' ? 2 : 1;
                if (m >= mask.Length) break;
                if (Fits(mask[m], c)) { value.Append(c); m++; }
            }
            return value.ToString();
        }

        /// <summary>The value laid into the mask: literals up to the last filled place.</summary>
        internal static string ApplyMask(string mask, string value)
        {
            if (string.IsNullOrEmpty(mask) || value == null) return value;
            var shown = new StringBuilder();
            var literals = new StringBuilder();
            int v = 0;
            for (int m = 0; m < mask.Length && v < value.Length; m++)
            {
                char mc = mask[m];
                if (mc == '\\' && m + 1 < mask.Length) { literals.Append(mask[++m]); continue; }
                if (!IsPlaceholder(mc)) { literals.Append(mc); continue; }
                shown.Append(literals).Append(value[v++]);
                literals.Clear();
            }
            return shown.ToString();
        }
    }

    public class SimpleButton : Button
    {
    }

    public class CheckEdit : CheckBox
    {
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(CheckEdit), null);
        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(CheckEdit), -1.0);

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double LabelFontSize { get => (double)GetValue(LabelFontSizeProperty); set => SetValue(LabelFontSizeProperty, value); }
    }
}
