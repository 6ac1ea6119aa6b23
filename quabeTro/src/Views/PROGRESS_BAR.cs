/*
 * Binding converter in which only Convert clamps; ConvertBack scales with no limits.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// A percentage (0 to 100) as the 0 to 1 progress of a ProgressBar, and back.
    /// </summary>
    public class PROGRESS_BAR : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null counts as 0. Example: 45 gives 0.45, while 150 clamps to 1 and -5 to 0.
            double percentual = value == null ? 0 : System.Convert.ToDouble(value, culture);
            return Math.Max(0, Math.Min(1, percentual / 100.0));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double progresso = value == null ? 0 : System.Convert.ToDouble(value, culture);
            // 0.45 gives 45, converted to the target type. For a nullable target such as int? the
            // underlying int is used, because ChangeType cannot build a Nullable.
            return System.Convert.ChangeType(progresso * 100.0, Nullable.GetUnderlyingType(targetType) ?? targetType, culture);
        }
    }
}
