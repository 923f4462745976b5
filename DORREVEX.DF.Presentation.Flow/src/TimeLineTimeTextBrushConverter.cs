/*
 * Chooses the text brush for a TimeLineData node from its leaf flag and its depth in the tree. It
 * converts one way only.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using DORREVEX.DF.Domain;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 时间线上的Text颜色转换器
    /// </summary>
    public class TimeLineTimeTextBrushConverter : IValueConverter
    {
        public Brush YearBrush { get; set; }

        public Brush MonthBrush { get; set; }

        public Brush DayBrush { get; set; }

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TimeLineData data = value as TimeLineData;
            if (data == null)
                return null;
            // Leaves are checked first, so a leaf gets DayBrush even if it sits directly under the
            // root.
            if (data.IsFinal)
                return DayBrush;
            // A parentless node is the root and gets no brush. In root > year > month > leaf, the
            // year node's parent has no parent, so it gets YearBrush, and the month node gets
            // MonthBrush.
            if (data.Parent == null)
                return null;
            if (data.Parent.Parent == null)
                return YearBrush;
            else
                return MonthBrush;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back always throws, so this converter cannot serve a TwoWay binding.
            throw new NotSupportedException();
        }
    }
}
