using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileDepthSearchManager
    {
        public FileDepthSearchManager()
        {
            InitializeComponent();
            Messenger.Default.Register<FileDepthSearchManagerRefreshTreeMessage>(this, _DoFileDepthSearchManagerRefreshTreeMessage);
        }
    }

    public partial class FileDepthSearchManagerViewModel
    {
        protected override void InitTreeViewItems()
        {
            TreeViewItemsSource = Case.SearchResultTree.Nodes;
        }
    }
}
