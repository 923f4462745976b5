/*
 * A device tree with a check box on each row, which keeps the rows' Checked flags and the
 * select-all and invert boxes in step with each other. In multiple-selection mode, a row click
 * goes through ViewControlLogic.SetChecked; otherwise the clicked row stays the only checked one.
 * The select-all and invert boxes work on the view model's ItemsSource. Node changes hide expand
 * buttons depending on IsShowPartition.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using System.Wpf.Control;
using DORREVEX.DF.Presentation.ViewControl;
using DevExpress.Xpf.Grid.TreeList;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow {
    public partial class SelectDevice : UserControl {
        /// <summary>
        /// Defaults to true, so expand buttons stay visible unless set otherwise.
        /// </summary>
        public static readonly DependencyProperty IsShowPartitionProperty = DependencyProperty.Register("IsShowPartition", typeof(Boolean), typeof(SelectDevice), new UIPropertyMetadata(true));
        public SelectDevice() {
            InitializeComponent();
        }

        public bool IsShowPartition {
            get { return (bool)GetValue(IsShowPartitionProperty); }
            set { SetValue(IsShowPartitionProperty, value); }
        }

        /// <summary>
        /// Defaults to true; when false, row clicks act like radio buttons.
        /// </summary>
        public static readonly DependencyProperty IsMultipleSelectionProperty=DependencyProperty.Register("IsMultipleSelection",typeof(Boolean),typeof(SelectDevice),new UIPropertyMetadata(true));
        public bool IsMultipleSelection {
            get { return (bool)GetValue(IsMultipleSelectionProperty); }
            set { SetValue(IsMultipleSelectionProperty, value); }
        }

        private void CheckBox_Click(object sender,RoutedEventArgs e) {
            if (IsMultipleSelection) {
                var checkbox = sender as CheckBox;
                var vcl = ViewControlLogic.Single;
                var gridCellData = checkbox.DataContext as EditGridCellData;
                var rowData = gridCellData.RowData;
                var device = rowData.Row as DeviceInfo;
                // Passes the new state along with accessors for the flag, the children and the
                // parent, then refreshes the tree so changed rows redraw.
                vcl.SetChecked<DeviceInfo>(device, checkbox.IsChecked.Value, (d, v) => d.Checked = v, d => d.Checked, d => d.Items, d => d.Parent);
                treeView.Refresh();
            } else {
                var checkbox = sender as CheckBox;
                var gridCellData = checkbox.DataContext as EditGridCellData;
                var rowData = gridCellData.RowData;
                var device = rowData.Row as DeviceInfo;
                device.Checked = checkbox.IsChecked;
                var f = treeView.ItemsSource as IEnumerable<DeviceInfo>;
                // Walks every device in the tree source and unchecks all but the clicked one.
                DevicekLogic.Single.Traversal(f, d => {
                    if (!ReferenceEquals(d, device)) {
                        d.Checked = false;
                    }
                });
                // Returns before the select-all box is recomputed below.
                return;
            }

            var vm = this.GetViewModel<SelectDeviceViewModel>();
            cbAll.IsChecked = vm.ItemsSource.AllEx(p => p.Items, q => q.Checked == true);
        }

        private void cbAll_Click(object sender, RoutedEventArgs e) {
            var vm = this.GetViewModel<SelectDeviceViewModel>();
            var value = cbAll.IsChecked.Value;
            // Invert is cleared because select-all has just overwritten every flag.
            vm.ItemsSource.SetValueEx(p => p.Items, q => q.Checked = value);
            cbAnti.IsChecked = false;
        }

        private void cbAnti_Click(object sender, RoutedEventArgs e) {
            var vm = this.GetViewModel<SelectDeviceViewModel>();
            vm.ItemsSource.SetValueEx(p => p.Items, q => {
                if (q.Checked == true) {
                    q.Checked = false;
                } else if (q.Checked == false) {
                    q.Checked = true;
                }
            });
            cbAll.IsChecked = vm.ItemsSource.AllEx(p => p.Items, q => q.Checked == true);
        }

        private void treeView_OnNodeChanged(object sender, TreeListNodeChangedEventArgs e) {
            DeviceInfo device = e.Node.Content as DeviceInfo;
            // && binds before ||, so the button stays when the device is null, or when partitions
            // are shown and Items is not invalid; with IsShowPartition false, every device node
            // loses it.
            if (device==null || IsShowPartition && !device.Items.IsInvalid())
                return;
            e.Node.IsExpandButtonVisible = DevExpress.Utils.DefaultBoolean.False;
        }
    }
}
