/*
 * Maps a yes/no flag to Portuguese text. An int 1 or a bool true becomes "Sim", and anything else
 * becomes "Não". Going back, only the exact string "Sim" gives 1.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    public class SIM_NAO_Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is int && (int)value == 1) || (value is bool && (bool)value))
                return "Sim";
            else
                return "Não";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string && (string)value == "Sim")
                return 1;
            else
                return 0;
        }
    }
}
