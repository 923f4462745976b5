/*
 * Shows a case as a tree beside a grid. Selecting a tree node rebuilds the grid's columns and
 * items on the view model. Ticking a row's checkbox marks that node, redraws the tree and
 * broadcasts a grid-refresh message. A tree-refresh message received from the default messenger
 * also redraws the tree. DeleteDatas clears both trees and the grid selection.
 */
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Wpf.Control;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// RawScanManager.xaml 的交互逻辑
    /// </summary>
    public partial class RawScanManager : BaseUserControl, IView
    {
        /// <summary>
        /// Backing field for Case; null until the property is set.
        /// </summary>
        private Case _Case = null;

        public RawScanManager()
        {
            InitializeComponent();
            // Registered after InitializeComponent because the handler uses treeMulitiView, which
            // exists only once the XAML is loaded.
            Messenger.Default.Register<RawScanManagerRefreshTreeMessage>(this, _DoRawScanManagerRefreshTreeMessage);
        }

        /// <summary>
        /// Each part is checked for null before use. This clears the left tree, drops the grid's
        /// selected value and clears the tree the grid is tied to.
        /// </summary>
        public override void DeleteDatas()
        {
            if (treeMulitiView != null)
            {
                if (treeMulitiView.GetTreeView() != null)
                {
                    treeMulitiView.GetTreeView().ClearTreeView();
                }
                if (treeMulitiView.GetMultiView() != null)
                {
                    treeMulitiView.GetMultiView().CurrentSelectedValue = null;
                    if (treeMulitiView.GetMultiView().OwnerTreeView != null)
                    {
                        treeMulitiView.GetMultiView().OwnerTreeView.ClearTreeView();
                    }
                }
            }
        }

        /// <summary>
        /// 刷新树结构
        /// </summary>
        /// <param name="message"></param>
        private void _DoRawScanManagerRefreshTreeMessage(RawScanManagerRefreshTreeMessage message)
        {
            treeMulitiView.GetTreeView().Refresh();
        }

        public Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
                // Passing the value on keeps the embedded view's case in step with this control's
                // case. The getter returns only the stored field.
                treeMulitiView.Case = value;
            }
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = e.Source as CheckBox;
            // The checkbox sits in a grid cell, so its data context is the cell data. That cell's
            // row is the DFTreeNode being ticked.
            DFTreeNode node = (cb.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            // IsChecked.Value expects a two-state checkbox whose value is never null.
            DFTreeNodeLogic.Single.SetChecked(node, cb.IsChecked.Value);
            treeMulitiView.GetTreeView().Refresh();
            // The message carries no data; it only tells listeners to reload their grid.
            RawScanManagerRefreshGridViewMessage message = new RawScanManagerRefreshGridViewMessage();
            Messenger.Default.Send<RawScanManagerRefreshGridViewMessage>(message);
        }

        /// <summary>
        /// 选择后右边栏切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            DFTreeNode node = e.NewItem as DFTreeNode;
            RawScanManagerViewModel vm = this.GetViewModel<RawScanManagerViewModel>();
            if (node != null)
            {
                // Columns are rebuilt on every selection. A fixed boolean "Checked" column always
                // comes first.
                List<IGridViewColumn> cols = new List<IGridViewColumn>();
                cols.Add(new GridViewColumn()
                {
                    FieldName = "Checked",
                    IsDynamic = false,
                    Width = 90,
                    Header = "",
                    Type = GridViewColumnType.Boolean,
                    TemplateKey = "checked_data_template",
                    IsDistinct = false
                });
                // A node with an item type gets that type's columns. A node without one gets a
                // single name column.
                if (node.ItemType != null)
                {
                    cols.AddRange(DFGridViewHelper.GetColumns(node.ItemType, null));
                }
                else
                {
                    // Fallback column: the node's NodeText shown under a localized header.
                    cols.Add(new GridViewColumn()
                    {
                        FieldName = "NodeText",
                        IsDynamic = false,
                        Header = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingCheng_03541"),
                        Type = GridViewColumnType.Default
                    });
                }
                vm.MultiViewColumnSource = cols;
                // The folder icon from config is applied only to children of nodes that are not
                // final.
                string icon = SystemConfigHelper.Config["FolderIcon"];
                // For a final node with two children, one with a blank icon and one with an icon
                // set, only the blank one gets FileIcon. The grid then shows the list from
                // GetNodeTypeListWithFirstNode instead of the raw children.
                if (node.IsFinal)
                {
                    string fileIcon = SystemConfigHelper.Config["FileIcon"];
                    if (node.Nodes.IsValid())
                    {
                        foreach (DFTreeNode item in node.Nodes)
                        {
                            if (item.Icon.IsNullOrEmptyOrWhiteSpace()) item.Icon = fileIcon;
                        }
                    }
                    vm.MultiViewItemsSource = DFTreeNodeLogic.Single.GetNodeTypeListWithFirstNode(node.Nodes);
                }
                else
                {
                    if (node.Nodes.IsValid())
                    {
                        foreach (DFTreeNode item in node.Nodes)
                        {
                            if (item.Icon.IsNullOrEmptyOrWhiteSpace()) item.Icon = icon;
                        }
                    }
                    // For a node that is not final, the grid shows its children directly.
                    vm.MultiViewItemsSource = node.Nodes;
                }
            }
            else
            {
                // When the new selection is not a DFTreeNode, the items are cleared but the
                // previous columns stay.
                vm.MultiViewItemsSource = null;
            }
        }
    }
}
