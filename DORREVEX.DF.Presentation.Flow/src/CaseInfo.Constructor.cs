using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CaseInfo : UserControl
    {
        public CaseInfo()
        {
            InitializeComponent();
            // Registers for refresh messages as soon as the view exists.
            Messenger.Default.Register<CaseInfoRefreshMessage>(this, _DoCaseInfoRefreshMessage);
        }
    }
}
