/*
 * On activation, rebinds the tree view to the case's video section tree, and rebinds the multi
 * view to that same tree only when the tree is null or empty.
 */
using System.Linq;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Utility;

namespace DORREVEX.DF.Presentation.Flow
{
    public class VideoSectionManagerViewModel : ViewControl.TreeMulitiViewViewModelBase
    {
        #region Override
        public override void OnActivate()
        {
            TreeViewItemsSource = null;
            TreeViewItemsSource = Case.VideoSectionTree;
            if (null != Case.VideoSectionTree)
            {
                if (base.Case.VideoSectionTree.Any())
                {
                    // A non-empty tree ends activation here, leaving MultiViewItemsSource
                    // unchanged.
                    return;
                }
            }
            // Reached only for a null or empty tree, so the multi view receives that same null or
            // empty source.
            MultiViewItemsSource = null;
            MultiViewItemsSource = Case.VideoSectionTree;
        }
        #endregion
    }
}
