using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileSuspiciousManager : UserControl
    {
        public FileSuspiciousManager()
        {
            InitializeComponent();
            // Receives tree refresh messages only after it is constructed.
            Messenger.Default.Register<FileSuspiciousRefreshTreeMessage>(this, _DoFileSuspiciousRefreshTreeMessage);
        }
    }
}
