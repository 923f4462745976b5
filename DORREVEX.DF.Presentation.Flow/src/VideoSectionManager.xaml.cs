/*
 * Shows a case's video-section tree beside a file view and keeps the two in step. Picking a tree
 * node sends that node's files to the view model's MultiViewItemsSource, or an empty list or null
 * for other picks. Ticking a row's checkbox marks that folder through DFTreeNodeLogic, redraws the
 * tree and broadcasts the folder's child nodes by message. A button exports the case's section
 * tree as a report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.Flow.ReportExport;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Presentation.ViewsModels;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// VideoSectionManager.xaml 的交互逻辑
    /// </summary>
    public partial class VideoSectionManager : System.Wpf.Control.BaseUserControl, IView
    {
        public VideoSectionManager()
        {
            InitializeComponent();
        }
        private Case _Case;
        public Case Case
        {
            get { return _Case; }
            // The setter forwards the case to treeMulitiView, so the tree follows whatever case is
            // assigned here.
            set
            {
                _Case = value;
                treeMulitiView.Case = value;
            }
        }
        /// <summary>
        /// Each step is null-guarded, so this can run before the tree or multi-view exist; it
        /// clears both trees and drops the current selection.
        /// </summary>
        public override void DeleteDatas()
        {
            if (null != treeMulitiView)
            {
                if (null != treeMulitiView.GetTreeView())
                    treeMulitiView.GetTreeView().ClearTreeView();
                if (null != treeMulitiView.GetMultiView())
                {
                    treeMulitiView.GetMultiView().CurrentSelectedValue = null;
                    if (treeMulitiView.GetMultiView().OwnerTreeView != null)
                    {
                        treeMulitiView.GetMultiView().OwnerTreeView.ClearTreeView();
                    }
                }
            }
        }
        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            var selecteItem = e.NewItem as DFTreeNode;
            VideoSectionManagerViewModel viewModel = this.GetViewModel<VideoSectionManagerViewModel>();
            if (null != selecteItem)
            {
                // Only final nodes hold files; Cast is lazy, so each node is converted when the
                // grid enumerates it.
                if (selecteItem.IsFinal)
                    viewModel.MultiViewItemsSource = selecteItem.Nodes.Cast<FileEntity>();
                else
                {
                    // A non-final folder gets an empty list rather than null, so the file view
                    // shows no rows while keeping a source.
                    IEnumerable<FileEntity> list = new List<FileEntity>();
                    viewModel.MultiViewItemsSource = list;
                }
            }
            else
            {
                viewModel.MultiViewItemsSource = null;
            }
        }
        private void cbSelect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var cb = e.Source as System.Windows.Controls.CheckBox;
            EditGridCellData cell = cb.DataContext as EditGridCellData;
            // The row is taken as a folder; its checked state is set, then the tree redraws to
            // show it.
            var folder = cell.RowData.Row as DFTreeNode;
            var file = cell.RowData.Row as FileX;
            DORREVEX.Presentation.Core.DFTreeNodeLogic.Single.SetChecked(folder, cb.IsChecked.Value);
            treeMulitiView.GetTreeView().Refresh();
            var msg = new ResourceManagerRefreshGridViewMessage();
            // Listeners receive the folder's child nodes so they can refresh their own grids.
            msg.SelectedValue = folder.Nodes;
            Messenger.Default.Send(msg);
        }
        private void VideoSectionReport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ReportExportUtils.ExportReport(this.Case, this.Case.VideoSectionTree, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ShiPinFenZheng_03965"), "Video Section Report"); 
        }

        private void StackPanel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Re-runs the selection handler with the current item, refreshing the file view even
            // when the selection has not changed.
            treeMulitiView_OnTreeViewSelectedChanged(sender, new DevExpress.Xpf.Grid.SelectedItemChangedEventArgs(null,null,treeMulitiView.SelectedItem));
        }
    }
}
