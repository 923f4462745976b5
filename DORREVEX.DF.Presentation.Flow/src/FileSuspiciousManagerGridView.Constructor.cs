using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileSuspiciousManagerGridView : UserControl
    {
        public FileSuspiciousManagerGridView()
        {
            InitializeComponent();
            // Receives grid refresh messages only after it is constructed.
            Messenger.Default.Register<ResourceManagerRefreshGridViewMessage>(this, _DoSuspiciouManagerRefreshGridViewMessage);
        }
    }
}
