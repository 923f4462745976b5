/*
 * Drives a file classification view that pairs a navigation tree with a multi-view grid. Picking a
 * final classification node feeds that node's children into the view model's grid source. Any
 * other node shows an empty grid, and no selection clears it. The Case assigned here is passed to
 * the combined tree/multi-view control, which the bookmark, checkbox and report handlers read
 * from. Checkbox clicks update the nodes' check state, redraw the tree and broadcast the clicked
 * row's children over the messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using GalaSoft.MvvmLight.Messaging;
using System.IO;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.Flow.ReportExport;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;
using Global = DORREVEX.DF.Domain.Global;



namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileClassificationManager.xaml 的交互逻辑
    /// </summary>
    public partial class FileClassificationManager : BaseUserControl, IView
    {
        private Case _Case;
        public Case Case
        {
            get { return _Case; }
            set
            {
                // The Case is also handed to the tree/multi-view control, so both work on the same
                // case.
                _Case = value;
                treeMulitiView.Case = value;

            }
        }

        #region IView 成员

        public override void DeleteDatas()
        {
            if (treeMulitiView.MultiViewItemsSource != null)
            {
                // Only a List<FileEntity> source is emptied in place; any other enumerable, such
                // as the cast sequence set by the selection handler, is left as it is.
                List<FileEntity> list = treeMulitiView.MultiViewItemsSource as List<FileEntity>;
                if (list != null)
                {
                    list.Clear();
                }
            }

            var multiView = treeMulitiView.GetMultiView();

            var tree = treeMulitiView.GetTreeView();
            if (tree != null)
                tree.ClearTreeView();

            if (multiView != null)
            {
                // The multi-view's owner tree is cleared too and its current selection dropped, so
                // nothing from the old data stays shown.
                if (multiView.OwnerTreeView != null)
                    multiView.OwnerTreeView.ClearTreeView();
                multiView.CurrentSelectedValue = null;
            }
        }
        #endregion

        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            DFTreeNode selectedNode = e.NewItem as DFTreeNode;
            //判断当前导航树选中节点是否为分类节点
            FileClassificationManagerViewModel viewModel = this.GetViewModel<FileClassificationManagerViewModel>();

            if (selectedNode != null)
            {
                if (selectedNode.IsFinal == true)
                {
                    // A final node's children are exposed as FileEntity items; Cast is deferred,
                    // so the conversion runs only when the grid enumerates the source.
                    viewModel.MultiViewItemsSource = selectedNode.Nodes.Cast<FileEntity>();
                    return;
                }

                //不是分类节点，不工作
                IEnumerable<FileEntity> list = new List<FileEntity>();
                // A non-final node gives an empty grid rather than null, which is kept for the
                // case where nothing is selected.
                viewModel.MultiViewItemsSource = list;
                return;
            }
            viewModel.MultiViewItemsSource = null;
        }

        private void bookmark_click(object sender, System.Windows.RoutedEventArgs e)
        {
            InvokeArgs param= new InvokeArgs();
            // 当前激活的NODE
            param["Data"] = treeMulitiView.GetTreeView().GetSelectedValue();
            param["Type"] = BookmarkType.Bookmark;
            param["SourceType"] = AddBookMarkSourceType.FileSystemTree;
            // The selected tree value goes in as Data, marked as a bookmark coming from the file
            // system tree.
            AddBookMarkLogic.Single.Execute(this.Case, this, param);
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = e.Source as CheckBox;
            EditGridCellData data = cb.DataContext as EditGridCellData;
            DFTreeNode rowNode = data.RowData.Row as DFTreeNode; //当前勾选行对应的对象

            //递归设置子节点的check状态
            DFTreeNode currentNode = data.RowData.Row as DFTreeNode;

            // The check state is applied and the tree refreshed before the message is sent, so
            // listeners reading these nodes see the new state.
            DFTreeNodeLogic.Single.SetChecked(rowNode, (bool)cb.IsChecked);
            treeMulitiView.GetTreeView().Refresh();

            ResourceManagerRefreshGridViewMessage _RefreshMessageToResource = new ResourceManagerRefreshGridViewMessage();
            // rowNode and currentNode are the same row object; its child nodes are sent as the new
            // selection.
            _RefreshMessageToResource.SelectedValue = currentNode.Nodes;
            Messenger.Default.Send(_RefreshMessageToResource);
        }

        private void FileClassificationReport_Click(object sender, RoutedEventArgs e)
        {
            // The Case's ClassificationFiles are exported under a localized title and a fixed
            // English report name.
            ReportExportUtils.ExportReport(this.Case, this.Case.ClassificationFiles, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_WenJianFenLei_02350"), "File Classification Report");
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Re-runs the selection handler with the tree's current item and a null old value, so
            // a click refreshes the grid even when the selection has not changed.
            this.treeMulitiView_OnTreeViewSelectedChanged(sender, new SelectedItemChangedEventArgs(null, null, this.treeMulitiView.SelectedItem));
        }
    }
}
