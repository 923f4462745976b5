/*
 * Code-behind for a view that shows a case's suspicious-file tree beside a grid and exports a
 * report. Setting Case passes the same case to the tree control. Selecting a tree node, or
 * clicking the panel that re-raises the current selection, turns the node's children into grid
 * rows and sets the grid columns in the view model. Ticking a row's check box marks its tree node,
 * redraws the tree and sends a grid refresh message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Wpf.Control;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Presentation.Flow.ReportExport;
using DORREVEX.DF.Presentation.Flow;
using DevExpress.Xpf.Grid;
using DORREVEX.Presentation.Core;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileSuspiciousManager.xaml 的交互逻辑
    /// </summary>
    public partial class FileSuspiciousManager : UserControl, IView
    {

        #region Fields (1) 

        private Case _Case;

        #endregion Fields 

        #region Properties (1) 

        public Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
                // The tree control gets the same case so both show the same data; setting only the
                // field would leave the tree on the old case.
                treeMulitiView.Case = value;
            }
        }

        #endregion Properties 

        #region Methods (6) 

        // Private Methods (6) 

        /// <summary>
        /// 刷新浏览器里的树控件
        /// </summary>
        /// <param name="message"></param>
        private void _DoFileSuspiciousRefreshTreeMessage(FileSuspiciousRefreshTreeMessage message)
        {
            // Handles a tree refresh message by redrawing the inner tree view; it changes no data.
            this.treeMulitiView.GetTreeView().Refresh();
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = e.Source as CheckBox;
            // The check box sits in a grid cell whose data context is the cell data, and that
            // cell's row is the tree node the row was built from.
            DFTreeNode node = ((cb.DataContext as EditGridCellData).RowData).Row as DFTreeNode;
            // The node's state is updated before the tree and grid are redrawn, so both show the
            // new tick.
            DFTreeNodeLogic.Single.SetChecked(node, cb.IsChecked.Value);
            treeMulitiView.GetTreeView().Refresh();
            ResourceManagerRefreshGridViewMessage message = new ResourceManagerRefreshGridViewMessage();
            Messenger.Default.Send<ResourceManagerRefreshGridViewMessage>(message);//只是用来刷新表，并没有传输实际的消息
        }

        /// <summary>
        /// 选择了Item变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            DFTreeNode node = e.NewItem as DFTreeNode;
            // A new item that is not a tree node, including null, leaves the grid unchanged.
            if (node == null)
            {
                return;
            }

            FileSuspiciousManagerViewModel view_model = this.GetViewModel<FileSuspiciousManagerViewModel>();
            // The grid lists the selected node's children, not the node itself.
            NodeTypeChange(view_model, node.Nodes);
        }

        private void NodeTypeChange(FileSuspiciousManagerViewModel view_model, IEnumerable enumerable)
        {
            // Children holding file-extension records get a check column plus one column per field
            // of that record type. Any other children get only the check column and the node text.
            if (enumerable.GetFirstItemType() == typeof(FileExtensionModifiedInfo))
            {
                //1.提取所有Nodes数据
                List<FileExtensionModifiedInfo> lst = new List<FileExtensionModifiedInfo>();
                // Each item is cast to the record type, so this branch expects every child to have
                // the first child's type.
                foreach (FileExtensionModifiedInfo item in enumerable)
                {
                    lst.Add(item);
                }

                view_model.MultiViewItemsSource = lst;

                //3.设置MultiType
                List<IGridViewColumn> colList = new List<IGridViewColumn>();
                //先放选择项
                colList.Add(new GridViewColumn()
                {
                    FieldName = "Checked",
                    Width = 94,
                    IsDynamic = false,
                    Type = GridViewColumnType.CheckBoxColumn,
                    TemplateKey = "checked_data_template",
                    Header = "",
                    IsDistinct = false
                });
                //4.设置Column
                IList<IGridViewColumn> cols = DFGridViewHelper.GetColumns(typeof(FileExtensionModifiedInfo));
                colList.AddRange(cols);
                view_model.MultiViewColumnSource = colList;
            }
            else
            {
                view_model.MultiViewItemsSource = enumerable;
                //2.设置MultiType
                view_model.MultiViewColumnSource = new List<IGridViewColumn>() {
                    new GridViewColumn(){FieldName="Checked",Header="",Width=94,IsDynamic=false,Type=GridViewColumnType.CheckBoxColumn,TemplateKey="checked_data_template",IsDistinct=false},
                    new GridViewColumn(){FieldName="NodeText",Header="",Width=124,IsDynamic=false,Type=GridViewColumnType.Normal,IsDistinct=false}
                };
            };
        }

        private void FileSuspiciousReport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the case's file-extension tree under a localized title and a fixed English
            // report name.
            ReportExportUtils.ExportReport(this.Case, Case.FileExtensionModifdTree, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_KeYiWenJianFenXi_03909"), "File Suspicious Report");
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Re-runs the selection handler with the current selection as the new item, so
            // clicking the panel rebuilds the grid even when the selection is unchanged. If
            // nothing is selected, it does nothing.
            treeMulitiView_OnTreeViewSelectedChanged(sender, new SelectedItemChangedEventArgs(null, null, treeMulitiView.SelectedItem));
        }

        #endregion Methods 
    }
}
