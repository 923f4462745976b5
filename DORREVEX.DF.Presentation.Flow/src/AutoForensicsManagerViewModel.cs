/*
 * Builds the view model for the automatic forensics manager by overriding two base hooks: one
 * shows the case's forensics result nodes in the tree, and the other fills MultiViews with the
 * view descriptors from CreateViews. CreateViews yields a list view from CreateGridView followed
 * by a conversation viewer. Both descriptors are linked to ForensicsResults and differ only in
 * module key, label and view type. Subclasses can override either virtual method to replace the
 * grid view or change the whole set.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Utility;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Utility.Resources;
using DORREVEX.DF.PersistableService;
using DORREVEX.DF.Domain.DomainController.Core;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.GraphicsUtility;
using DevExpress.Xpf.Core;
using DORREVEX.DF.Utility.Core;
using DORREVEX.DF.FoundationService.Utils;

namespace DORREVEX.DF.Presentation.Flow
{
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 启动自动化管理节点ViewModel
    /// </summary>
    public class AutoForensicsManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>
        /// The case goes to the base, which exposes it through the Case property read in
        /// InitTreeViewItems.
        /// </summary>
        public AutoForensicsManagerViewModel(Case @case)
            : base(@case)
        {
        }

        protected override void InitTreeViewItems()
        {
            // The tree items source is the node collection of the case's ForensicsResultTree.
            TreeViewItemsSource = Case.ForensicsResultTree.Nodes;
        }

        protected override void InitializeMultiViews()
        {
            // Descriptors are appended in the order CreateViews returns them, so an override there
            // controls both which views exist and their order.
            MultiViews.AddRange(CreateViews());
        }

        //----------------------------------------------------------------------------------------------------
        /// <summary>
        /// 创建子视图
        /// </summary>
        /// <returns>子视图列表</returns>
        public virtual List<MultiViewInfo> CreateViews()
        {
            var viewModels = new List<MultiViewInfo>();
            // The grid view is added first, and the conversation viewer second.
            viewModels.Add(CreateGridView());
            viewModels.Add(new MultiViewInfo
            {
                LinkedKey = ModuleLinkedToken.ForensicsResults,
                ModuleKey = ModuleContainerToken.ConversationViewer,
                Label = Language.Get("LANGKEY_HuiHuaMoShi_02835"),
                ViewType = typeof(AutoForensicsManagerConversationModel)
            });
            return viewModels;
        }
        //----------------------------------------------------------------------------------------------------
        /// <summary>
        /// 创建列表视图
        /// </summary>
        /// <returns>列表视图</returns>
        public virtual MultiViewInfo CreateGridView()
        {
            // Kept as a separate virtual method so a subclass can swap the list view type while
            // CreateViews still places it first.
            var gridView = new MultiViewInfo();
            gridView.LinkedKey = ModuleLinkedToken.ForensicsResults;
            gridView.ModuleKey = ModuleContainerToken.GridView;
            gridView.Label = Language.Get("LANGKEY_LieBiao_02836");
            gridView.ViewType = typeof(AutoForensicsManagerGridView);
            return gridView;
        }
        //----------------------------------------------------------------------------------------------------
    }
}
