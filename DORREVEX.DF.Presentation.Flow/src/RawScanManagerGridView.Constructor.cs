using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RawScanManagerGridView
    {
        public RawScanManagerGridView()
        {
            InitializeComponent();
            // Receives grid refresh messages only after it is constructed.
            Messenger.Default.Register<RawScanManagerRefreshGridViewMessage>(this, _DoRawScanManagerRefreshGridViewMessage);
        }
    }
}
