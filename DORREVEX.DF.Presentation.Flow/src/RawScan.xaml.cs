/*
 * Code-behind for a scan view with two checkbox trees, one of type nodes and one of devices, plus
 * a progress control whose start, stop and exit events are forwarded to RawScanViewModel. Checking
 * a row updates that tree's state and then re-syncs the tree's "all" and "invert" header
 * checkboxes. The header handlers apply a value across the whole tree and then refresh it. Both
 * trees are cleared by DeleteDatas and whenever a RemoveDeviceMessage arrives.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Messages;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// RawScan.xaml 的交互逻辑
    /// </summary>
    public partial class RawScan : System.Wpf.Control.BaseUserControl
    {
        public override void DeleteDatas()
        {
            // Each tree is null-checked before use because DeleteDatas may run when the tree has
            // not been created.
            if (tree_type != null)
            {
                tree_type.ClearTreeView();
                // The selection is reset as well as the nodes, so no selected item points at a
                // node that was just cleared.
                tree_type.SelectedItem = null;
            }
            if (tree_device != null)
                tree_device.ClearTreeView();
        }

        public RawScan()
        {
            InitializeComponent();

            // Registering with this as the recipient ties the subscription to this control; the
            // handler does the same clearing as DeleteDatas.
            Messenger.Default.Register<RemoveDeviceMessage>(this, (d) =>
            {
                if (tree_type != null)
                {
                    tree_type.ClearTreeView(); 
                    tree_type.SelectedItem = null;
                }
                if (tree_device != null)
                    tree_device.ClearTreeView();
            });
        }

        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            var viewModel = (this as Control).GetViewModel<RawScanViewModel>();
            // Returning false from Star sets IsContinue to false, which tells the progress control
            // not to go on starting.
            if (!viewModel.Star())
                e.IsContinue = false;
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var viewModel = (this as Control).GetViewModel<RawScanViewModel>();
            viewModel.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var viewModel = (this as Control).GetViewModel<RawScanViewModel>();
            viewModel.Exit();
        }

        private void types_click(object sender, RoutedEventArgs e)
        {
            var cb = e.Source as System.Windows.Controls.CheckBox;
            if (cb == null)
                return;
            // The checkbox lives in a grid cell, so its DataContext is the cell data and the bound
            // DFTreeNode is reached through RowData.Row.
            var info = (cb.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(info, cb.IsChecked.Value);
            var items = tree_type.ItemsSource as IEnumerable<DFTreeNode>;
            // Only the top-level items are tested here, unlike device_click, which walks child
            // Items with AllEx.
            if (items != null && items.All(n => n.Checked == true))
            {
                cb_types_all.IsChecked = true;
                // Once every item is checked, the invert box is cleared so the two header boxes
                // never both show as checked.
                cb_types_anti.IsChecked = false;
            }
            else
            {
                cb_types_all.IsChecked = false;
            }
            tree_type.Refresh();
        }

        private void device_click(object sender, RoutedEventArgs e)
        {
            var cb = e.Source as System.Windows.Controls.CheckBox;
            if (cb == null)
                return;
            var info = (cb.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as DeviceInfo;
            // The four lambdas let the shared SetChecked logic read and write Checked and walk to
            // the children and the parent of a DeviceInfo.
            ViewControlLogic.Single.SetChecked(info, cb.IsChecked.Value
                              , (p, v) => { p.Checked = v; }
                              , (d) => d.Checked
                              , (d) => d.Items
                              , (d) => d.Parent);
            // AllEx takes Items as its child selector, so "all" is set only when the top-level
            // devices and their children are all checked.
            if (tree_device.ItemsSource.Cast<DeviceInfo>().AllEx((p) => p.Items, (q) => q.Checked == true))
            {
                cb_device_all.IsChecked = true;
                cb_device_anti.IsChecked = false;
            }
            else
            {
                cb_device_all.IsChecked = false;
            }
            tree_device.Refresh();
        }

        /// <summary>
        /// 当前节点数据被更改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_device_OnNodeChanged(object sender, DevExpress.Xpf.Grid.TreeList.TreeListNodeChangedEventArgs e)
        {
            var item = e.Node.Content as DeviceInfo;
            if (item != null)
            {
                // A device whose Items fail the IsInvalid test gets no expand button, so it shows
                // as a leaf.
                if (item.Items.IsInvalid())
                    e.Node.IsExpandButtonVisible = DefaultBoolean.False;
            }
        }

        private void types_all_click(object sender, RoutedEventArgs e)
        {
            var cb = sender as System.Windows.Controls.CheckBox;
            if (cb == null)
                return;

            // The header value is captured once and then applied to the nodes through SetValueEx,
            // with Nodes given as the child selector.
            var value = cb.IsChecked;
            (tree_type.ItemsSource.Cast<DFTreeNode>()).SetValueEx(p => p.Nodes, q => q.Checked = value);

            tree_type.Refresh();
            // Setting every node to one value makes any inversion meaningless, so the invert box
            // is cleared.
            cb_types_anti.IsChecked = false;
        }

        private void types_anti_click(object sender, RoutedEventArgs e)
        {
            (tree_type.ItemsSource.Cast<DFTreeNode>()).SetValueEx(p => p.Nodes, q => q.Checked = !q.Checked);

            tree_type.Refresh();

            // After inverting, "all" is worked out again. For example, if three of three nodes
            // were checked, after the inversion none are, so "all" becomes false.
            var value = tree_type.ItemsSource.Cast<DFTreeNode>().AllEx((p) => p.Nodes, (q) => q.Checked == true);

            cb_types_all.IsChecked = value;
        }

        private void device_all_click(object sender, RoutedEventArgs e)
        {
            var cb = sender as System.Windows.Controls.CheckBox;
            if (cb == null)
                return;

            var value = cb.IsChecked;

            (tree_device.ItemsSource.Cast<DeviceInfo>()).SetValueEx(p => p.Items, q => q.Checked = value);
            tree_device.Refresh();

            cb_device_anti.IsChecked = false;
        }

        private void device_anti_click(object sender, RoutedEventArgs e)
        {
            (tree_device.ItemsSource.Cast<DeviceInfo>()).SetValueEx(p => p.Items, q => q.Checked = !q.Checked);
            tree_device.Refresh();
            // After the flip, the "all" box is checked only when every device reached through
            // Items is checked.
            var value = tree_device.ItemsSource.Cast<DeviceInfo>().AllEx((p) => p.Items, (q) => q.Checked == true);
            cb_device_all.IsChecked = value;
        }
    }
}
