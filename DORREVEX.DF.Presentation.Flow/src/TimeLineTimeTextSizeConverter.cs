/*
 * Returns the font size for a timeline node by the same rules as the brush converter. Leaves get
 * DaySize, children of the root get YearSize, and deeper non-leaf nodes get MonthSize.
 */
using System;
using System.Windows.Data;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class TimeLineTimeTextSizeConverter : IValueConverter
    {
        public double YearSize { get; set; }

        public double MonthSize { get; set; }

        public double DaySize { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TimeLineData data = value as TimeLineData;
            if (data == null)
                return null;

            if (data.IsFinal)
                return DaySize;
            // The root node and non-TimeLineData values yield null rather than a size.
            if (data.Parent==null)
                return null;
            if (data.Parent.Parent == null)
                return YearSize;
            else
                return MonthSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
