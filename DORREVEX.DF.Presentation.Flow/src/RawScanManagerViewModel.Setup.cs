using System.Collections.Generic;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RawScanManagerViewModel
    {
        public RawScanManagerViewModel(Case @case)
            : base(@case)
        {
        }

        /// <summary>
        /// The carving results, listed by RawScanManagerGridView.
        /// </summary>
        protected override void InitTreeViewItems()
        {
            // Binds the root's child nodes, so the root itself is never shown.
            TreeViewItemsSource = Case.RawScanTree.Nodes;
        }

        protected override void InitializeMultiViews()
        {
            // The RawScan grid slot is filled by a RawScanManagerGridView.
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.RawScan, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(RawScanManagerGridView) });
        }
    }
}
