/*
 * Chooses one of three settable styles for a TimeLineData node from its depth in the tree, for a
 * one-way binding.
 */
using System;
using System.Windows.Data;
using System.Windows;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class TimeLineExpandStyleConverter : IValueConverter
    {
        Style _YearStyle;
        public Style YearStyle
        {
            get { return _YearStyle; }
            set { _YearStyle = value; }
        }

        Style _MonthStyle;
        public Style MonthStyle
        {
            get { return _MonthStyle; }
            set { _MonthStyle = value; }
        }

        Style _DayStyle;
        public Style DayStyle
        {
            get { return _DayStyle; }
            set { _DayStyle = value; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TimeLineData dt = value as TimeLineData;
            if (dt != null)
            {
                // Checked first, so a final node gets DayStyle even when it sits directly under
                // the root.
                if (dt.IsFinal)
                    return DayStyle;
                // A parent that has no parent of its own means the node is one level below the
                // root.
                if (dt.Parent != null && dt.Parent.Parent == null)
                    return YearStyle;
                // Deeper non-final nodes land here.
                if (dt.Parent != null)
                    return MonthStyle;
            }
            // Non-TimeLineData values and a non-final node with no parent yield null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion is supported.
            throw new NotSupportedException();
        }
    }
}
