/*
 * Acts as a one-way multi-binding side effect: given a TextBox and a message string, it appends
 * each message that starts with '#' to the box as a new line and scrolls to the end.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DriveProgressLogMessageConverter
    /// </summary>
    public class DriveProgressLogMessageConverter : IMultiValueConverter
    {
        /// <summary>
        /// convert
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>result</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            TextBox tb = null;
            string newValue = null;

            try
            {
                // Only the exact pair of a TextBox then a string is handled; any other shape falls
                // through with no effect.
                if (values != null && values.Length == 2)
                {
                    if (values[0] is TextBox && values[1] is string)
                    {
                        tb = values[0] as TextBox;
                        newValue = values[1].ToSafeString();

                        // Example: "#Copy done" appends "Copy done" plus CRLF; a string without
                        // the leading '#' is ignored.
                        if (newValue.StartsWith("#"))
                        {
                            tb.AppendText(newValue.Remove(0, 1) + "\r\n");
                            tb.ScrollToEnd();
                        }
                    }
                }
            }
            catch
            {
            }

            // DoNothing leaves the bound target property unchanged, so the converter works only
            // through the appended text; exceptions inside the try are swallowed and also end
            // here.
            return Binding.DoNothing;
        }

        /// <summary>
        /// convert back
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>result</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
