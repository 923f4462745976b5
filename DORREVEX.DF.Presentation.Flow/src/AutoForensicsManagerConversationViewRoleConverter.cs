/*
 * WPF value converter that picks the conversation bubble side from a send state.
 * EnumSendState.Send maps to the Me role, and any other state maps to Others. Values that are not
 * an EnumSendState, null included, also fall to Others. Conversion is one-way, and ConvertBack
 * throws NotImplementedException.
 */
using System;
using System.Windows.Data;
using DORREVEX.DF.Domain;
using System.Globalization;
using DORREVEX.DF.Domain.Rule;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsManagerConversationViewRoleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is EnumSendState)
            {
                if ((EnumSendState)value == EnumSendState.Send)
                {
                    return GridViewConversationContainerRole.Me;//我方
                }
                return GridViewConversationContainerRole.Others;//对方
            }
            return GridViewConversationContainerRole.Others;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
