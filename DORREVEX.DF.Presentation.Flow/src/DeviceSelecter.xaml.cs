/*
 * Keeps the Checked flags of a device tree in step with three kinds of check box: one per row, a
 * select-all box and an invert box. A row click passes its state to ViewControlLogic.SetChecked
 * and then refreshes the tree. The row and invert handlers recompute the select-all box with AllEx
 * over Items.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using DORREVEX.XDD.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Utility;
using DORREVEX.DF.Presentation.ViewControl;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DeviceSelecter.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceSelecter : System.Windows.Controls.UserControl
    {
        #region Routed Event Handlers
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            DeviceInfo d = null;
            // When the DataContext is not grid cell data, d stays null and is passed to SetChecked
            // as it is.
            if (checkbox.DataContext as EditGridCellData != null)
            {
                d = ((sender as CheckBox).DataContext as EditGridCellData).RowData.Row as DeviceInfo;
            }
            // The setter, getter, children and parent lambdas let SetChecked walk the tree up and
            // down on DeviceInfo.
            ViewControlLogic.Single.SetChecked<DeviceInfo>(d, checkbox.IsChecked.Value,
                (n, v) => n.Checked = v,
                n => n.Checked,
                n => n.Items,
                n => n.Parent);
            this.treeView.Refresh();
            DeviceSelecterViewModel vm = this.GetViewModel<DeviceSelecterViewModel>();
            this.cbAll.IsChecked = vm.DevieInfoSource.AllEx(children => children.Items, child => child.Checked == true);
        }

        private void cbAll_Click(object sender, RoutedEventArgs e)
        {
            // Select-all clears the invert box so that both boxes do not show as active together.
            this.GetViewModel<DeviceSelecterViewModel>().DevieInfoSource.SetValueEx(parent => parent.Items, child => child.Checked = this.cbAll.IsChecked.Value);
            this.cbAnti.IsChecked = false;
        }

        private void cbAnti_Click(object sender, RoutedEventArgs e)
        {
            DeviceSelecterViewModel vm = this.GetViewModel<DeviceSelecterViewModel>();
            vm.DevieInfoSource.SetValueEx(parent => parent.Items, child =>
                {
                    // A Checked value that is neither true nor false is left unchanged by the
                    // invert.
                    if (child.Checked == true)
                    {
                        child.Checked = false;
                    }
                    else if (child.Checked == false)
                    {
                        child.Checked = true;
                    }
                });

            this.cbAll.IsChecked = vm.DevieInfoSource.AllEx(children => children.Items, child => child.Checked == true);
        }

        #endregion
    }
}
