/*
 * WPF value converter that maps an EnumColumnType to a GridViewConversationContainerMessageType
 * for conversation view bindings. Text becomes Text, and every other column type becomes Image.
 * Conversion is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsManagerConversationViewMessageTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is EnumColumnType)
            {
                var type = (EnumColumnType)value;
                if (type == EnumColumnType.Text)
                {
                    return GridViewConversationContainerMessageType.Text;
                }
                return GridViewConversationContainerMessageType.Image;
            }
            // Values that are not an EnumColumnType, null included, are shown as images.
            return GridViewConversationContainerMessageType.Image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
