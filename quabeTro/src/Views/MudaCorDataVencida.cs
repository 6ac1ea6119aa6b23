/*
 * Colours a past date by its age. More than five whole days gives Red, one to five days gives
 * Orange, and today or a future date gives Green.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    public class MudaCorDataVencida : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan diasTotais = DateTime.Now - (DateTime)value;
            // Truncates toward zero, so 5.9 days counts as 5 and stays Orange.
            var dias = (int)diasTotais.TotalDays;
            if (dias > 5)
                return "Red";
            if (dias > 0 && dias <= 5)
                return "Orange";

            return "Green";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
