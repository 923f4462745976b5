/*
 * Combines two bound booleans into one enabled flag for a drive progress timer. The result is true
 * only when the second value is set and the first is not.
 */
using System;
using System.Windows.Data;

namespace DORREVEX.DF.Presentation.Flow
{
    public class DriveProgressTimerEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values == null)
            {
                return Binding.DoNothing;
            }
            if(values.Length!=2)
            {
                return Binding.DoNothing;
            }
            // A null array, a count other than two, or any non-bool entry such as
            // DependencyProperty.UnsetValue leaves the target unchanged.
            if(!(values[0] is bool) || !(values[1] is bool))
            {
                return Binding.DoNothing;
            }

            bool IsGoing = (bool)(values[0]);
            bool HasBeenSanned = (bool)(values[1]);

            // The first flag takes priority: true/true gives false, false/true gives true, and
            // false/false gives false.
            if(IsGoing)
            {
                return false;
            }

            if(HasBeenSanned)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
