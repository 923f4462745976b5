/*
 * MVVM Light message that carries a chosen QQ database path string together with the selected
 * FileX.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    public class ChoiceQQDBPathMessage : MessageBase
    {
        public string QQDBPath{ get; set; }

        public DORREVEX.DF.Domain.FileX SelectFileX { get; set; }
    }
}
