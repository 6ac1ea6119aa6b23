using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// Cor da placa no pátio pelo CPF_CNPJ_MENSALISTA da entrada: mensalista em verde escuro,
    /// avulso em azul escuro.
    /// </summary>
    public class MudaCor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string cpf && cpf.Length > 0)
                return Color.DarkGreen;
            return Color.DarkBlue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
