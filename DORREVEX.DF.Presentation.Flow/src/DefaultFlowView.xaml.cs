/*
 * Tree view whose nodes are built as residence presentations through IResidenceBusiness. Once the
 * owning multi-view is initialised, each later Loaded event turns on the save-current-case-result
 * command when a command store is present.
 */
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DefaultFlowView.xaml 的交互逻辑
    /// </summary>
    public partial class DefaultFlowView : DFTreeView
    {
        #region 构造函数
        public DefaultFlowView() 
        {
            InitializeComponent();
        }
        #endregion

        #region 自定义事件
        /// <summary>
        /// 重写生成新节点方法
        /// </summary>
        protected override PresentableTreeNode OnCreatePresentableTreeNode(DFTreeNode node)
        {
            // The node is cast to Residence with as, and the business result is cast to
            // PresentableTreeNode with as. The result is then passed, with the original node, to
            // OnCreateNewPresentableTreeNode.
            var presentableDfTreetreeNode = GetBusiness<IResidenceBusiness>().CreatePresentableResidence(node as Residence) as PresentableTreeNode;

            return OnCreateNewPresentableTreeNode(node , presentableDfTreetreeNode );
        }

        protected override void OnOwnerMultiViewInited(MultiView multiView)
        {
            Loaded += DFTreeView_Loaded;
        }

        private void DFTreeView_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a command store the load does nothing, so the command keeps its previous
            // enabled state.
            if (CommandStore != null)
            {
                CommandStore.SaveCurrentCaseResult.IsEnabled = true;
            }
        }

        #endregion





    }
}
