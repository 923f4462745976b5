/*
 * Shows a case's forensics result tree and, in a grid below it, the children of the selected tree
 * node. Selecting a node rebuilds the grid columns and fills the view model's item source, giving
 * a default file or folder icon to any child node that has none. Messenger messages refresh the
 * tree or select a node from outside this view. Ticking a grid row's checkbox updates that node,
 * redraws the tree and sends a grid-refresh message. Case must be set before the view loads so the
 * load handler can show the first root node.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DORREVEX.DF.Domain;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// AutoForensicsManager.xaml 的交互逻辑
    /// </summary>
    public partial class AutoForensicsManager : IView
    {
        #region
        /// <summary>
        /// 消息订阅：对DFTreeNode进行相关操作后，更新treeview显示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void _DoResourceManagerRefreshTreeMessage(AutoForensicsManagerRefreshTreeMessage message)
        {
            // The message carries no data, so the whole tree is redrawn to show node changes made
            // elsewhere.
            treeMulitiView.GetTreeView().Refresh();
        }

        /// <summary>
        /// 消息订阅：对AutoForensicsManager，设置相关TreeNode为选中状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void _DoAutoForensicsManagerSetSelectMessage(AutoForensicsManagerSetSelectMessage message)
        {
            // The request is dropped when there is no node, the node is a root with no parent, its
            // parent is final, or it is a data item.
            if (message.DFTreeNode == null)
            {
                return;
            }
            if (message.DFTreeNode.Parent == null)
            {
                return;
            }
            if (message.DFTreeNode.Parent.IsFinal)
            {
                return;
            }
            if (message.DFTreeNode.NodeType == DFTreeNodeType.DataItem)
            {
                return;
            }
            // The parent is expanded first so the node is visible in the tree when it is selected.
            this.treeMulitiView.GetTreeView().Expand(message.DFTreeNode.Parent);
            this.treeMulitiView.GetTreeView().SetSelectedValue(message.DFTreeNode);
        }
        #endregion
        #region logic

        public Case Case
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Case; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Keeps this view's case and the tree control's case the same, so the tree shows
                // the case that the load and report handlers use.
                _Case = value;
                this.treeMulitiView.Case = value;
            }
        }
        private Case _Case;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void treeMulitiView_OnTreeViewSelectedChanged(object sender,
            SelectedItemChangedEventArgs e)
        {
            var newItem = e.NewItem as DFTreeNode;
            var viewModel = this.GetViewModel<AutoForensicsManagerViewModel>();

            // Clearing the selection empties the grid rows but leaves the previous columns in
            // place.
            if (newItem == null)
            {
                viewModel.MultiViewItemsSource = null;
                return;
            }

            // Every selection rebuilds the column list, and the Checked checkbox column is always
            // first.
            var dcs = new List<IGridViewColumn>();
            dcs.Add(new GridViewColumn()
            {
                FieldName = "Checked",
                IsDynamic = false,
                Width = 90,
                Header = "",
                Type = GridViewColumnType.CheckBoxColumn,
                TemplateKey = "checked_data_template",
                IsDistinct = false,
            });
            // A node without an item type gets a single localized name column bound to NodeText. A
            // node with an item type gets the columns that DFGridViewHelper derives from that
            // type.
            if (newItem.ItemType == null)
            {
                dcs.Add(new GridViewColumn()
                {
                    FieldName = "NodeText",
                    IsDynamic = false,
                    Header = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingCheng_02830"),
                    Type = GridViewColumnType.Undefined
                });
            }
            else
            {
                dcs.AddRange(DFGridViewHelper.GetColumns(newItem.ItemType));
            }
            viewModel.MultiViewColumnSource = dcs;

            // Both icon paths are read from the system configuration on each selection and cast to
            // string.
            string fileIcon = (string)SystemConfigHelper.Config["FileIcon"];
            string folderIcon = (string)SystemConfigHelper.Config["FolderIcon"];

            // For a final node, every child with a blank icon gets the file icon. The grid then
            // shows the list that GetNodeTypeListWithFirstNode builds, not the children
            // themselves.
            if (newItem.IsFinal)
            {
                if (newItem.Nodes.IsValid())
                {
                    foreach (var node in newItem.Nodes)
                    {
                        if (node != null && string.IsNullOrWhiteSpace(node.Icon))
                        {
                            node.Icon = fileIcon;
                        }
                    }
                }
                viewModel.MultiViewItemsSource = DFTreeNodeLogic.Single.GetNodeTypeListWithFirstNode(newItem.Nodes);
                return;
            }

            // For a non-final node, data items default to the file icon and all other children to
            // the folder icon. Existing icons are kept, and the children list itself becomes the
            // grid source.
            if (newItem.Nodes.IsValid())
            {
                foreach (var node in newItem.Nodes)
                {
                    if (node.NodeType == DFTreeNodeType.DataItem)
                    {
                        if (string.IsNullOrWhiteSpace(node.Icon))
                        {
                            node.Icon = fileIcon;
                        }
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(node.Icon))
                    {
                        node.Icon = folderIcon;
                    }
                }
            }
            viewModel.MultiViewItemsSource = newItem.Nodes;
        }
        #endregion

        /// <summary>
        /// 下面treeview选择框
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void cbSelect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Expects the event source to be a grid-cell checkbox whose DataContext is
            // EditGridCellData with a DFTreeNode row. A null IsChecked would throw.
            System.Windows.Controls.CheckBox cb = e.Source as System.Windows.Controls.CheckBox;
            var tn = (cb.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(tn, cb.IsChecked.Value);
            // The tree is redrawn after the checked state changes, then the message lets
            // subscribers refresh the grid.
            this.treeMulitiView.GetTreeView().Refresh();

            //刷新gridview
            var message = new AutoForensicsManagerRefreshGridViewMessage();
            Messenger.Default.Send<AutoForensicsManagerRefreshGridViewMessage>(message);
        }

        /// <summary>
        /// 展开到第二层
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Per its summary this expands the tree to the second level. It runs before the case
            // checks, so it happens even when no case is set.
            treeMulitiView.GetTreeView().Expand(1);

            var viewModel = this.GetViewModel<AutoForensicsManagerViewModel>();
            if (this.Case == null)
            {
                return;
            }
            if (this.Case.ForensicsResultTree == null)
            {
                return;
            }

            // Only the first root node is shown. With no root nodes the grid source is left
            // unchanged.
            if (this.Case.ForensicsResultTree.Nodes.Count > 0)
            {
                viewModel.MultiViewItemsSource = DFTreeNodeLogic.Single.GetNodeTypeListWithFirstNode(new List<DFTreeNode>()
                { this.Case.ForensicsResultTree.Nodes[0] });
            }
        }

        /// <summary>
        /// 执行自动取证报告流程
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void autoForensicsReport_click(object sender, System.Windows.RoutedEventArgs e)
        {
            var invokeArgs = new InvokeArgs();
            // Starts the report flow with the current case, this view and new default invoke
            // arguments.
            AutoForensicsReportLogic.Single.Execute(this.Case, this, invokeArgs);
        }


        /// <summary>
        /// 按treeview当前选中项刷新下方datagrid
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void StackPanel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Reruns the selection handler with the current selected item as the new item, so
            // columns and rows are rebuilt even when the selection has not changed.
            treeMulitiView_OnTreeViewSelectedChanged(sender, new SelectedItemChangedEventArgs(null, null,
                this.treeMulitiView.SelectedItem));
        }

        /// <summary>
        /// 在右侧tab中选择treeview的结构，则下方datagrid中显示详细信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void StackPanel2_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Unlike the handler above, this keeps the current columns and shows the selected node
            // itself, wrapped in a one-item list.
            var dfTreeNode = this.treeMulitiView.SelectedItem as DFTreeNode;
            var viewModel = this.GetViewModel<AutoForensicsManagerViewModel>();
            if (dfTreeNode != null)
            {
                viewModel.MultiViewItemsSource = DFTreeNodeLogic.Single.GetNodeTypeListWithFirstNode(new List<DFTreeNode>() { dfTreeNode });
            }
            else
            {
                viewModel.MultiViewItemsSource = null;
            }
        }

    }

    #region xaml.cs Get/Send Message

    /// <summary>
    /// These message types carry no data, and subscribers react to the type alone.
    /// </summary>
    public sealed class AutoForensicsManagerRefreshTreeMessage
    {
    }

    public sealed partial class AutoForensicsManagerRefreshGridViewMessage
    {
    }

    public sealed class AutoForensicsManagerSetSelectMessage
    {
        /// <summary>
        /// The node to select. When it is null, the handler ignores the message.
        /// </summary>
        public DFTreeNode DFTreeNode { get; set; }
    }

    #endregion


}
