/*
 * Code-behind for a user control that shows a case's file tree in a multi-view control. Setting
 * Case also hands the case to treeMulitiView. Selecting a tree node puts that node's children into
 * the view model's MultiViewItemsSource, and a refresh-tree message redraws the tree. The bookmark
 * button packs the tree's selected value into InvokeArgs for AddBookMarkLogic. A row checkbox sets
 * the node's checked state, refreshes the tree and broadcasts a grid-refresh message.
 */
using System;
using System.Wpf.Control;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 关键字文件管理
    /// </summary>
    public partial class FileSearchManager : UserControl, IView
    {
        Case _Case;
        /// <summary>
        /// 设置案件对象
        /// </summary>
        public Case Case
        {
            get { return _Case; }
            set 
            { 
                // Case must be set before bookmarking, because bookmark_click passes this property
                // to AddBookMarkLogic.
                _Case = value;
                this.treeMulitiView.Case = value;
            }
        }
        void _DoResourceManagerRefreshTreeMessage(ResourceManagerRefreshTreeMessage message)
        {
            this.treeMulitiView.GetTreeView().Refresh();
        }

        void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            DFTreeNode selectedNode = null;

            if (e.NewItem is DFTreeNode) { selectedNode = e.NewItem as DFTreeNode; }
            // A selection that is not a DFTreeNode, or a cleared selection with a null NewItem,
            // leaves the current item list unchanged.
            if (selectedNode == null) { return; }

            var vm = this.GetViewModel<FileSearchManagerViewModel>();
            vm.MultiViewItemsSource = selectedNode.Nodes;
        }

        /// <summary>
        /// 加入书签
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bookmark_click(object sender, RoutedEventArgs e)
        {
            var args = new InvokeArgs();

            args["Data"] = treeMulitiView.GetTreeView().GetSelectedValue();

            args["Type"] = BookmarkType.FileFilter;

            args["SourceType"] = AddBookMarkSourceType.FileSystemTree;//要加入书签的对象类型

            AddBookMarkLogic.Single.Execute(Case, this, args);
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = e.Source as CheckBox;

            DFTreeNode curnode = null;

            if (checkBox != null) { curnode = (checkBox.DataContext as EditGridCellData).RowData.Row as DFTreeNode; }

            DFTreeNodeLogic.Single.SetChecked(curnode, checkBox.IsChecked.Value);

            // The tree is redrawn first so the new check state shows, then
            // ResourceManagerRefreshGridViewMessage is sent through the default Messenger.
            this.treeMulitiView.GetTreeView().Refresh();

            var messag = new ResourceManagerRefreshGridViewMessage();

            Messenger.Default.Send(messag);
        }
    }
}
