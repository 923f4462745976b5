/*
 * Code-behind for a file depth search view that pairs a tree with a multi-item view over a case's
 * search results. Selecting a tree node, or releasing the left mouse button on a panel, fills the
 * view model's multi-view source with that node's direct children. Ticking a grid checkbox marks
 * the result, refreshes the tree and sends a grid-refresh message through the MvvmLight messenger.
 * DeleteDatas clears both views and the case's search word, so it expects Case to have been set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Wpf.Control;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.Flow.ReportExport;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileDepthSearchManager.xaml 的交互逻辑
    /// </summary>
    public partial class FileDepthSearchManager : BaseUserControl, IView
    {
        private Case _Case;

        public Case Case
        {
            get { return _Case; }
            set
            {
                // The setter passes the case on to the tree-multi view, so both stay on the same
                // case.
                this._Case = value;
                this.treeMulitiView.Case = value;
            }
        }

        public override void DeleteDatas()
        {
            // Each view part is null-checked, so clearing still runs when a view was never built;
            // only Case is dereferenced without a check.
            if (this.treeMulitiView != null)
            {
                if (this.treeMulitiView.GetTreeView() != null)
                    this.treeMulitiView.GetTreeView().ClearTreeView();
                if (this.treeMulitiView.GetMultiView() != null)
                {
                    ((MultiView)this.treeMulitiView.GetMultiView()).CurrentSelectedValue = null;
                    if (this.treeMulitiView.GetMultiView().OwnerTreeView != null)
                        this.treeMulitiView.GetMultiView().OwnerTreeView.ClearTreeView();
                }
            }
            this.Case.ClearSearchWord();
        }

        private void _DoFileDepthSearchManagerRefreshTreeMessage(FileDepthSearchManagerRefreshTreeMessage message)
        {
            // Only redraws the tree from its current data; nothing is reloaded.
            this.treeMulitiView.GetTreeView().Refresh();
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = e.Source as CheckBox;
            // The checkbox lives in a DevExpress grid cell, so the row behind its data context is
            // the search result being ticked.
            SearchResult tn = (chk.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as SearchResult;
            DFTreeNodeLogic.Single.SetChecked(tn, chk.IsChecked.Value);

            //还要更新treeView
            this.treeMulitiView.GetTreeView().Refresh();

            FileDepthSearchManagerRefreshGridViewMessage message = new FileDepthSearchManagerRefreshGridViewMessage();
            // Other listeners are told to refresh the grid, since the check state has changed.
            Messenger.Default.Send<FileDepthSearchManagerRefreshGridViewMessage>(message);
        }


        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            var item = e.NewItem as SearchResult;
            if (null == item)
                return;
            var viewModel = this.GetViewModel<FileDepthSearchManagerViewModel>();
            // Only direct children are copied into a new list, so a node with 3 children that each
            // have 2 of their own shows 3 items.
            List<SearchResult> childrenSearchResult = new List<SearchResult>();
            foreach (SearchResult child in item.Nodes)
            {
                childrenSearchResult.Add(child);
            }
            viewModel.MultiViewItemsSource = childrenSearchResult;
        }

        private void FileSearchReport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the case's whole search result tree with a localized title and a fixed
            // English report name.
            ReportExportUtils.ExportReport(this.Case, Case.SearchResultTree, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_WenJianSouSuo_02805"), "File Search Report");
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reuses the selection handler with the current item, so clicking re-lists the
            // children even when the selection has not changed.
            treeMulitiView_OnTreeViewSelectedChanged(sender, new DevExpress.Xpf.Grid.SelectedItemChangedEventArgs(null, null, treeMulitiView.SelectedItem));
        }

    }
}
