/*
 * Code-behind for a thumb file analysis view made of a tree and a grid. Choosing a tree node
 * rebuilds the view model's column and item sources. A final node lists its children as FileX rows
 * with generated columns, and any other node lists its children under a name column. A checkbox
 * click marks a node checked through DFTreeNodeLogic, refreshes the tree and broadcasts a grid
 * refresh message. A registered message lets other code refresh the tree, and the report button
 * exports the case's thumb analysis tree.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using DevExpress.Xpf.Grid;

using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// ThumbFileAnalysisManager.xaml 的交互逻辑
    /// </summary>
    public partial class ThumbFileAnalysisManager : IView
    {
        private Case _Case;
        public Case Case
        {
            get { return _Case; }
            // Setting Case also passes it to the tree control. The report export reads Case, so
            // Case is expected to be set before the report button is used.
            set 
            { 
                _Case = value;
                this.treeMulitiView.Case = value;
            }
        }

        /// <summary>
        /// This only clears the multi view's current selection.
        /// </summary>
        public override void DeleteDatas()
        {
            this.treeMulitiView.GetMultiView().CurrentSelectedValue = null;
        }

        public ThumbFileAnalysisManager()
        {
            //调用文件表的其他地方刷新。
            Messenger.Default.Register<ThumbFileAnalysisRefreshTreeMessage>(this, _DoThumbFileAnalysisRefreshTreeMessage);

            InitializeComponent();
        }

        private void _DoThumbFileAnalysisRefreshTreeMessage(ThumbFileAnalysisRefreshTreeMessage message)
        {
            //树节点
            this.treeMulitiView.GetTreeView().Refresh();

        }


        // Click event handler for "checkBox" which is used to check or uncheck whether it should select target file or not.
        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            // Find the clicked CheckBox.
            var cb = e.Source as CheckBox;

            // Obtain associated FileInfomation.
            var treeNode = (cb.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            //set checked
            DFTreeNodeLogic.Single.SetChecked(treeNode, cb.IsChecked.Value);

            // The tree is refreshed so the changed check state shows, and then grid views are told
            // to refresh as well.
            this.treeMulitiView.GetTreeView().Refresh();

            ThumbFileAnalysisRefreshGridViewMessage message = new ThumbFileAnalysisRefreshGridViewMessage { };
            Messenger.Default.Send<ThumbFileAnalysisRefreshGridViewMessage>(message);


        }

        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            DFTreeNode selectedNode = e.NewItem as DFTreeNode;
            // Nothing changes when the new item is not a DFTreeNode, such as null.
            if (selectedNode == null)
            {
                return;
            }
            ThumbFileAnalysisManagerViewModel viewModel = this.GetViewModel<ThumbFileAnalysisManagerViewModel>();


            List<IGridViewColumn> columns = null;
            if (selectedNode.IsFinal)
            {
                //最节点,要把节点的直接 file 提取出来显示。

                columns = new List<IGridViewColumn>();
                // Both branches start with the same 94-wide template column keyed to the
                // checked-data template, which shows the selection checkbox.
                columns.Add(new GridViewColumn { Header = "", Width = 94, IsDynamic = true, Type = GridViewColumnType.TemplateColumn, TemplateKey = "checked_data_template", IsDistinct = false });
                columns.AddRange(DFGridViewHelper.GetColumns(typeof(FileX), null));
                viewModel.MultiViewColumnSource = columns;

                List<FileX> list = new List<FileX>();
                foreach (var n in selectedNode.Nodes)
                {
                    // Each child of a final node is cast to FileX through object, so a child of
                    // any other type throws InvalidCastException here.
                    FileX fileX = (FileX)(object)n;
                    list.Add(fileX);
                }

                viewModel.MultiViewItemsSource = list;
            }
            else
            {
                columns = new List<IGridViewColumn>();
                columns.Add(new GridViewColumn { Header = "", Width = 94, IsDynamic = true, Type = GridViewColumnType.TemplateColumn, TemplateKey = "checked_data_template", IsDistinct = false });

                columns.Add(new GridViewColumn { Header = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_WenJianMingCheng_03735"), Width = 200, IsDynamic = true, Type = GridViewColumnType.TemplateColumn, FieldName = "NodeText", TemplateKey = "default_data_template", IsDistinct = true });
                viewModel.MultiViewColumnSource = columns;
                // A non-final node's children are bound directly and shown by their NodeText in a
                // distinct name column.
                viewModel.MultiViewItemsSource = selectedNode.Nodes;

            }

        }

        private void ThumbAnalysisReport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the case's thumb analysis result tree with a localized title and a fixed
            // English report name.
            ReportExport.ReportExportUtils.ExportReport(Case, Case.ThumbsAnalyzeResultTree, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ThumbWenJianFenXi_03911"), "Thumb Analysis Report");
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This re-runs the selection handler for the current tree item, so a click rebuilds
            // the grid even when the selection did not change.
            this.treeMulitiView_OnTreeViewSelectedChanged(sender, new SelectedItemChangedEventArgs((DataControlBase)null, null, this.treeMulitiView.SelectedItem));
        }
    }
}
