/*
 * Converts an int or long (kilobytes, per the comment) into a grouped number with a " K" suffix
 * using the current culture, e.g. 1234567 becomes "1,234,567 K" under en-US. Any other value shows
 * "0K", and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DORREVEX.DF.Presentation.Flow
{
    //使用的内存（KBytes）  内存占用量数据转换
    public class MemoryUseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            long longValue = 0;
            if (value is int || value is long)
            {
                long.TryParse(value.ToSafeString(), out longValue);
                return string.Format("{0:N0} K", longValue);
            }
            return "0K";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
