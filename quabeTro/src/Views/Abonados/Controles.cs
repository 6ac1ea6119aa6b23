using Xamarin.Forms;

namespace quabeTro.Views.Abonados
{
    /// <summary>
    /// Controles usados pela tela PagamentoOnLineViewTransparente (prefixo control:).
    /// </summary>
    public class Button : Xamarin.Forms.Button
    {
    }

    public class Image : Xamarin.Forms.Image
    {
    }

    public class Label : Xamarin.Forms.Label
    {
    }

    /// <summary>
    /// Entry com Value ligado ao texto digitado (os dois andam juntos). Mask, MaskChars e
    /// MaskType descrevem a máscara; com MaskType "None" o texto não é mascarado.
    /// </summary>
    public class EntryField : Entry
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(EntryField), null,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((EntryField)b).Text = (string)n);

        public static readonly BindableProperty MaskProperty = BindableProperty.Create(nameof(Mask), typeof(string), typeof(EntryField), null);
        public static readonly BindableProperty MaskCharsProperty = BindableProperty.Create(nameof(MaskChars), typeof(string), typeof(EntryField), null);
        public static readonly BindableProperty MaskTypeProperty = BindableProperty.Create(nameof(MaskType), typeof(string), typeof(EntryField), "None");

        public EntryField()
        {
            TextChanged += (s, e) => Value = e.NewTextValue;
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Mask
        {
            get => (string)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        public string MaskChars
        {
            get => (string)GetValue(MaskCharsProperty);
            set => SetValue(MaskCharsProperty, value);
        }

        public string MaskType
        {
            get => (string)GetValue(MaskTypeProperty);
            set => SetValue(MaskTypeProperty, value);
        }
    }
}
