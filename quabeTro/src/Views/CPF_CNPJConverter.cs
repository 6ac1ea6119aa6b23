using System;
using System.Globalization;
using quabeTro.Utils;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// Shows the digits of a CPF (11) as ###.###.###-## and of a CNPJ (14) as
    /// ##.###.###/####-##; any other text is shown as it is. Back, only the digits are kept.
    /// </summary>
    public class CPF_CNPJConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string texto = value?.ToString();
            if (string.IsNullOrEmpty(texto))
                return texto;
            string numeros = formatar_string.retira_so_numericos(texto);
            if (numeros.Length == 11 && formatar_string.IsDigitsOnly(numeros))
                return numeros.Formatar("###.###.###-##");
            if (numeros.Length == 14 && formatar_string.IsDigitsOnly(numeros))
                return numeros.Formatar("##.###.###/####-##");
            return texto;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string texto = value?.ToString();
            return string.IsNullOrEmpty(texto) ? texto : formatar_string.retira_so_numericos(texto);
        }
    }
}
