using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// Shows a number in a text field and reads the typed text back as the bound property's type
    /// (int, decimal...); an empty or unreadable text goes back as 0.
    /// </summary>
    public class CONVERTE_String : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type tipo = Nullable.GetUnderlyingType(targetType) ?? targetType;
            string texto = value?.ToString();
            if (tipo == typeof(string))
                return texto;
            try
            {
                return System.Convert.ChangeType(texto, tipo, culture);
            }
            catch
            {
                return Activator.CreateInstance(tipo);
            }
        }
    }
}
