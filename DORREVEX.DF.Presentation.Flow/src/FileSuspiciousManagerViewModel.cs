/*
 * Configures the suspicious-file screen: the constructor sets its keys, label and view type, the
 * tree is filled from the case's FileExtensionModifdTree nodes, and one grid view is registered
 * with the same label and linked key.
 */
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileSuspiciousManagerViewModel : TreeMulitiViewViewModelBase
    {
        public FileSuspiciousManagerViewModel()
        {
            // The linked and module keys share one token, so this screen is its own link target.
            this.LinkedKey = ModuleLinkedToken.FileSuspicious;
            this.ModuleKey = ModuleLinkedToken.FileSuspicious;
            this.Label = "疑似伪装文件";
            this.ViewType = typeof(FileSuspiciousManager);
        }

        protected override void InitTreeViewItems()
        {
            // Case is read without a null check, so it must be set before this runs.
            TreeViewItemsSource = Case.FileExtensionModifdTree.Nodes;
        }

        protected override void InitializeMultiViews()
        {
            MultiViews.Add(new MultiViewInfo { Label = Label, LinkedKey = LinkedKey, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(FileSuspiciousManagerGridView) });
        }
    }
}
