using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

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

        /// <summary>
        /// The hits in FileDepthSearchManagerGridView (a tick column, then the columns of SearchResult); the second entry is the thumbnail slot that GetMultiViewInfo links to the file-type icon, with no view of its own, since thumbnails take files and not hits.
        /// </summary>
        protected override void InitializeMultiViews()
        {
            MultiViewColumnSource = ResourceManagerViewModel.CheckedColumns(typeof(SearchResult));
            MultiViews.Add(new MultiViewInfo { Label = ModuleLinkedToken.DepthSearch, LinkedKey = ModuleLinkedToken.DepthSearch, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(FileDepthSearchManagerGridView) });
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.DepthSearch, ModuleKey = ModuleContainerToken.FileXThumbnialViewer });
        }
    }
}
