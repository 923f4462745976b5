/*
 * Feeds the thumbnail analysis page's base class its tree, its views and its bound data. The tree
 * shows the case's thumbnail analysis result nodes, one grid view is registered for the module,
 * and each bound object is a ThumbManagerModel holding one list-view entry.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.PersistableService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Presentation.ViewControl.Extensions;
using DORREVEX.DF.Presentation.ViewControl.Helper;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.Control;
using DORREVEX.XDD.ForensicService;
using DORREVEX.DF.Utility.Thumbnial;
using DORREVEX.DF.Presentation.Image;
using DORREVEX.DF.Presentation.ViewControl.Commands;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ThumbFileAnalysisManagerViewModel : TreeMulitiViewViewModelBase
    {
        protected override void InitTreeViewItems()
        {
            // The nodes collection of Case.ThumbsAnalyzeResultTree is assigned by reference, not
            // copied.
            TreeViewItemsSource = Case.ThumbsAnalyzeResultTree.Nodes;
        }

        protected override void InitializeMultiViews()
        {
            // This registers the module in the grid view container; the entry built in
            // CreateNewObject links it to the thumbnail viewer instead.
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.ThumbFilesAnalysis, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(ThumbFileAnalysisManagerGridView) });
        }

        /// <summary>
        /// 创建用于绑定的ThumbFileAnalysisManager数据源
        /// </summary>  
        protected override IBindModel CreateNewObject()
        {
            // Builds a model with a single list-view entry that links the thumbnail analysis
            // module to the thumbnail viewer container.
            var model = new ThumbManagerModel();
            // _CreateAnalysisInfo is called each time a model is created.
            model.MultiInfos.Add(new MultiViewInfo()
            {
                AnalysisInfo = _CreateAnalysisInfo(),
                DataItemViewMode = DataItemView.ListView,
                ModuleKey = ModuleLinkedToken.ThumbFilesAnalysis,
                ViewType = typeof(ThumbFileAnalysisManager),
                LinkedKey = ModuleContainerToken.FileXThumbnialViewer
            });
            return model;
        }
    }
}
