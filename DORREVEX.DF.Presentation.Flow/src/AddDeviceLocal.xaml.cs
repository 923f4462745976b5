/*
 * Shows devices in a checkable tree and keeps the check marks, the select-all and invert boxes and
 * the view model's BitLocker flag in step. A row click sends the new state through
 * ViewControlLogic, which walks Items and Parent. The tree then refreshes, and the flag is
 * recomputed. The two boxes rewrite Checked across the whole Items hierarchy.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.TreeList;
    using DORREVEX.XDD.Control;
    using DevExpress.Utils;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.Presentation.ViewControl;

    public partial class AddDeviceLocal : UserControl
    {
        /// <summary>
        /// Defaults to true, so device nodes can keep their expand button unless a host turns
        /// partition display off.
        /// </summary>
        public static readonly DependencyProperty IsShowPartitionProperty =
            DependencyProperty.Register("IsShowPartition", typeof(bool), typeof(AddDeviceLocal),
                new UIPropertyMetadata((bool)true));



        public bool IsShowPartition
        {
            get { return (bool)GetValue(IsShowPartitionProperty); }
            set
            {
                SetValue(IsShowPartitionProperty, value);
            }

        }

        public AddDeviceLocal()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var vm = this.GetViewModel<AddDeviceViewModel>();
          
            // The checkbox lives in a grid cell, so the device is reached through the cell's
            // EditGridCellData row instead of the checkbox itself.
            DeviceInfo deviceInfo = (checkBox.DataContext as EditGridCellData).RowData.Row as DeviceInfo;
            // The lambdas tell the shared logic how to read and write Checked and how to walk down
            // Items and up Parent.
            ViewControlLogic.Single.SetChecked(deviceInfo, checkBox.IsChecked.Value, (device, isCheck) => device.Checked = isCheck,
                    device => device.Checked,
                    device => device.Items,
                    device => device.Parent);
            treeView.Refresh();
            // Select-all shows checked only when AllEx finds every node reached through Items
            // checked.
            cbAll.IsChecked = vm.ItemsSource.AllEx(p => p.Items, q => q.Checked == true);
            var itemsSource = vm.ItemsSource.Where(p => p.Checked != false);
            var isCheckBitlocker = false;
            // The flag starts false, and IsCheckedBitlocker may raise it by ref across devices
            // that are checked or null (partly checked).
            itemsSource.ForEach(d => { vm.IsCheckedBitlocker(d, ref isCheckBitlocker); });
            vm.IsCheckedBitlockerDevice = isCheckBitlocker;
        }

        private void cbAll_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.GetViewModel<AddDeviceViewModel>();
            var value = cbAll.IsChecked.Value;
            vm.ItemsSource.SetValueEx(p => p.Items, (q) => q.Checked = value);
            // A select-all click always clears the invert box.
            cbAnti.IsChecked = false;
        }

        private void cbAnti_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.GetViewModel<AddDeviceViewModel>();
            vm.ItemsSource.SetValueEx(p => p.Items, q =>
            {
                // Only true and false are flipped, and a null (partial) state is left as it is.
                var value = q.Checked;
                if (value == true)
                {
                    q.Checked = false;
                }
                else if (value == false)
                {
                    q.Checked = true;
                }
            });
            cbAll.IsChecked = vm.ItemsSource.AllEx(p => p.Items, q => q.Checked == true);
        }

        private void treeView_OnNodeChanged(object sender, TreeListNodeChangedEventArgs e)
        {
            DeviceInfo selectDevice = e.Node.Content as DeviceInfo;
            if (selectDevice == null)
                return;

            // With partitions hidden, every device node loses its expand button. With them shown,
            // it stays only when IsInvalid is false for the device's Items.
            if (IsShowPartition)
            {
                //增加分区显示功能
                if (!selectDevice.Items.IsInvalid()) return;
            }
            e.Node.IsExpandButtonVisible = DefaultBoolean.False;          
        }
    }
}
