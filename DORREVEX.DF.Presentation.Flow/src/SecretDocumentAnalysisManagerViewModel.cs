/*
 * Sets up the tree-plus-views page for secret-document analysis. Its overrides supply the tree
 * items from the case's secret search results and register a single grid view. Two memberless
 * message types follow.
 */
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 密文档分析管理ViewModel
    /// </summary>
    public class SecretDocumentAnalysisManagerViewModel : TreeMulitiViewViewModelBase
    {
        #region override

        protected override void InitTreeViewItems()
        {
            TreeViewItemsSource = Case.SecretSearchResultTree.Nodes;
        }

        protected override void InitializeMultiViews()
        {
            // Registers exactly one view: a grid linked by the SecretDocumentAnalysis token.
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.SecretDocumentAnalysis, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(SecretDocumentAnalysisManagerGridView) });
        }

        #endregion

        #region Static

        #endregion
    }


    /// <summary>
    /// Has no members, so an instance carries nothing beyond its type.
    /// </summary>
    public class SecretDocumentAnalysisRefreshGridViewMessage
    {

    }

    public class SecretDocumentAnalysisRefreshTreeMessage
    {
        public SecretDocumentAnalysisRefreshTreeMessage()
        {
        }
    }
}
