using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Tree of the file-name search results (one node per keyword) with their files in the views.
    /// </summary>
    public class FileSearchManagerViewModel : TreeMulitiViewViewModelBase
    {
        protected override void InitTreeViewItems()
        {
            TreeViewItemsSource = Case.SearchResultTree.Nodes;
        }
    }
}
