// Stand-in for the Xamarin.Forms.BehaviorValidationPack package (not served here): only the members
// the app uses. Behaviours attached to an Entry (XAML <Entry.Behaviors>):
// - MaskedBehavior rewrites the Entry's text into its Mask as the text changes ('X' is a place for
//   one typed character, any other character is a literal), e.g. "11987654321" with
//   "(XX)XXXXX-XXXX" becomes "(11)98765-4321".
// - CNPJValidationBehavior, CEPValidationBehavior, EmailValidationBehavior and
//   NumberValidationBehavior check the text as it changes, set IsValid, and show an invalid
//   (non-empty) text in red, giving the Entry back its own colour once the text is valid.
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Xamarin.Forms.BehaviorValidationPack
{
    public class MaskedBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty MaskProperty =
            BindableProperty.Create(nameof(Mask), typeof(string), typeof(MaskedBehavior), null);

        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
            Apply(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e) => Apply((Entry)sender);

        void Apply(Entry entry)
        {
            string masked = ApplyMask(Mask, entry.Text);
            if (masked != entry.Text)
                entry.Text = masked; // changes again, and is then already masked
        }

        /// <summary>
        /// The typed characters (everything that is not one of the mask's literals) laid into the
        /// mask's 'X' places in order, with the literals in between; literals are written up to the
        /// last filled place, and characters beyond the last place are dropped. Masking a masked
        /// text gives it back unchanged.
        /// </summary>
        public static string ApplyMask(string mask, string text)
        {
            if (string.IsNullOrEmpty(mask) || string.IsNullOrEmpty(text)) return text;
            var typed = text.Where(c => c == 'X' || mask.IndexOf(c) < 0).ToList();
            var result = new StringBuilder();
            var literals = new StringBuilder();
            int t = 0;
            for (int m = 0; m < mask.Length && t < typed.Count; m++)
            {
                if (mask[m] != 'X') { literals.Append(mask[m]); continue; }
                result.Append(literals).Append(typed[t++]);
                literals.Clear();
            }
            return result.ToString();
        }
    }

    /// <summary>Common part of the validation behaviours: IsValid, and the red text while invalid.</summary>
    public abstract class ValidationBehavior : Behavior<Entry>
    {
        static readonly BindablePropertyKey IsValidPropertyKey =
            BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), false);
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public static readonly BindableProperty InvalidColorProperty =
            BindableProperty.Create(nameof(InvalidColor), typeof(Color), typeof(ValidationBehavior), Color.Red);

        public bool IsValid { get => (bool)GetValue(IsValidProperty); private set => SetValue(IsValidPropertyKey, value); }
        public Color InvalidColor { get => (Color)GetValue(InvalidColorProperty); set => SetValue(InvalidColorProperty, value); }

        Color validColor;
        bool showingInvalid;

        protected abstract bool Validate(string text);

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
            Check(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            if (showingInvalid) entry.TextColor = validColor;
            showingInvalid = false;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e) => Check((Entry)sender);

        void Check(Entry entry)
        {
            string text = entry.Text ?? "";
            IsValid = Validate(text);
            bool showInvalid = !IsValid && text.Length > 0;
            if (showInvalid && !showingInvalid)
            {
                validColor = entry.TextColor;
                entry.TextColor = InvalidColor;
            }
            else if (!showInvalid && showingInvalid)
            {
                entry.TextColor = validColor;
            }
            showingInvalid = showInvalid;
        }

        protected static string Digits(string text) => new string(text.Where(char.IsDigit).ToArray());
    }

    /// <summary>Valid: a CNPJ, 14 digits (dots, slash and dash allowed between them) whose two
    /// check digits are right and which is not one digit repeated.</summary>
    public class CNPJValidationBehavior : ValidationBehavior
    {
        protected override bool Validate(string text)
        {
            if (text.Any(c => !char.IsDigit(c) && c != '.' && c != '/' && c != '-' && c != ' ')) return false;
            return IsCnpj(Digits(text));
        }

        public static bool IsCnpj(string digits)
        {
            if (digits == null || digits.Length != 14 || !digits.All(char.IsDigit)) return false;
            if (digits.All(c => c == digits[0])) return false;
            return digits[12] - '0' == CheckDigit(digits, 12) && digits[13] - '0' == CheckDigit(digits, 13);
        }

        // Weights run 2..9 from the right, starting again at 2; remainder < 2 gives 0, else 11 - remainder.
        static int CheckDigit(string digits, int count)
        {
            int sum = 0, weight = 2;
            for (int i = count - 1; i >= 0; i--)
            {
                sum += (digits[i] - '0') * weight;
                weight = weight == 9 ? 2 : weight + 1;
            }
            int rest = sum % 11;
            return rest < 2 ? 0 : 11 - rest;
        }
    }

    /// <summary>Valid: a CEP, 8 digits (a dash, dot or space allowed between them).</summary>
    public class CEPValidationBehavior : ValidationBehavior
    {
        protected override bool Validate(string text)
        {
            if (text.Any(c => !char.IsDigit(c) && c != '-' && c != '.' && c != ' ')) return false;
            return Digits(text).Length == 8;
        }
    }

    /// <summary>Valid: an e-mail address, name@domain.tld with no spaces.</summary>
    public class EmailValidationBehavior : ValidationBehavior
    {
        static readonly Regex Address = new Regex(@"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$");

        protected override bool Validate(string text) => Address.IsMatch(text.Trim());
    }

    /// <summary>Valid: a number — digits, with the separators a mask puts between them
    /// (. , - / ( ) space); a letter or any other character makes it invalid.</summary>
    public class NumberValidationBehavior : ValidationBehavior
    {
        protected override bool Validate(string text)
            => text.Any(char.IsDigit) && text.All(c => char.IsDigit(c) || ".,-/() ".IndexOf(c) >= 0);
    }
}
