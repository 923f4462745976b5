/*
 * Connects a tree-plus-list control to its view model. Selecting a tree node sends that node's
 * RegTreeNode and RegValuekey children to the view model's MultiViewItemsSource, so the list shows
 * them. When the control loads, it expands the tree's first level. When a node is added to the
 * tree, it gets a visible expand button if its children meet the test below.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// RegistryManager.xaml 的交互逻辑
    /// </summary>
    public partial class RegistryManager : UserControl,IView
    {
        private Case caseInfo;

        public RegistryManager()
        {
            InitializeComponent();
        }

        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            DFTreeNode node = e.NewItem as DFTreeNode;
            if (node == null)
                return;
            // The Where filter is deferred, so the source re-reads node.Nodes each time it is
            // enumerated.
            this.GetViewModel<RegistryManagerViewModel>().MultiViewItemsSource = node.Nodes.Where(i => i is RegTreeNode || i is RegValuekey);
        }

   

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.treeMulitiView.GetTreeView().Expand(0);
        }

        public Case Case
        {
            get { return caseInfo; }
            set { caseInfo = value; }
        }

        private void treeMulitiView_OnTreeViewNodeChanged(object sender, DevExpress.Xpf.Grid.TreeList.TreeListNodeChangedEventArgs e)
        {
            if (e.ChangeType == NodeChangeType.Add)
            {
                DFTreeNode dfTreeNode = (e.Node.Content as DFTreeNode);
                if (dfTreeNode == null)
                    return;

                // All returns true for an empty sequence. A node whose children are all
                // RegValuekey shows the button, and so does a node with no children; a mixed node
                // keeps its default.
                if (dfTreeNode.Nodes.IsInvalid() || dfTreeNode.Nodes.All(n => n is RegTreeNode) || dfTreeNode.Nodes.All(n => n is RegValuekey))
                {
                    e.Node.IsExpandButtonVisible = DevExpress.Utils.DefaultBoolean.True;
                }
            }
        }
    }
}
