/*
 * Code-behind for the deep recovery view. It creates its own view model and forwards the progress
 * control's start, stop and exit events to it, letting a failed start cancel the run. It also
 * keeps the device tree's check states in step with the "all" and "anti" check boxes, and fills a
 * combo box with the names of the FileSystemType values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using Device = DORREVEX.DF.Domain.Device;
using DevExpress.Xpf.Grid;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 深度恢复
    /// </summary>
    public partial class DeepRecovery : UserControl
    {
        public DeepRecovery()
        {
            // The view model is assigned before InitializeComponent, so bindings declared in the
            // XAML find their DataContext when they are built; View gives the view model a
            // reference back to this control.
            DataContext = new DeepRecoveryViewModel { View = this };
            InitializeComponent();
        }

        void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            var viewModel = this.GetViewModel<DeepRecoveryViewModel>();
            // A false result from Star sets IsContinue to false on the event arguments, telling
            // the raising control not to continue.
            if (!viewModel.Star())
            {
                e.IsContinue = false;
            }
        }

        void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            var viewMidel = this.GetViewModel<DeepRecoveryViewModel>();
            viewMidel.Stop();
        }

        void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            var viewModel = this.GetViewModel<DeepRecoveryViewModel>();
            viewModel.Exit();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = e.Source as CheckBox;
            // The clicked check box sits inside a grid cell, so the device is reached through the
            // cell data's row.
            var device = (checkBox.DataContext as EditGridCellData).RowData.Row as DeviceInfo;

            ViewControlLogic.Single.SetChecked<DeviceInfo>(device, checkBox.IsChecked.Value,
                                                     (d, v) => d.Checked = v,
                                                     d => d.Checked,
                                                     d => d.Items,
                                                     d => d.Parent as DeviceInfo);

            // The "all" box is checked only when every device passes the test; otherwise it is
            // cleared, while the "anti" box is left as it was.
            if (tree_device.ItemsSource.Cast<DeviceInfo>().AllEx(p => p.Items, q => q.Checked == true))
            {
                cb_device_all.IsChecked = true;
                cb_device_anti.IsChecked = false;
            }
            else
                cb_device_all.IsChecked = false;
            tree_device.Refresh();
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Items are added only while the list is empty, so a second Loaded event adds no
            // duplicate names; each item carries the enum name as both Content and Tag.
            if (comboBox.Items.Count == 0)
            {
                string[] names = Enum.GetNames(typeof(DORREVEX.DF.Domain.FileSystemType));
                for (int i = 0; i < names.Length; i++)
                {
                    string name = names[i];
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = name;
                    cbi.Tag = name;
                    comboBox.Items.Add(cbi);
                }
            }
        }

        private void device_all_click(object sender, RoutedEventArgs e)
        {
            var all = sender as CheckBox;

            // IsChecked is nullable, so a three-state "all" box can pass null down to the devices.
            tree_device.ItemsSource.Cast<DeviceInfo>().SetValueEx(p => p.Items, q => q.Checked = all.IsChecked);

            tree_device.Refresh();
            cb_device_anti.IsChecked = false;
        }

        private void device_anti_click(object sender, RoutedEventArgs e)
        {
            tree_device.ItemsSource.Cast<DeviceInfo>().SetValueEx(p => p.Items, q =>
                                                                            {
                                                                                // A null Checked value matches neither branch and
                                                                                // stays null; only true and false are swapped.
                                                                                if (q.Checked == true) q.Checked = false;
                                                                                else if (q.Checked == false) q.Checked = true;
                                                                            });

            tree_device.Refresh();
            // After the swap, the "all" box shows whether every device is now checked.
            cb_device_all.IsChecked = tree_device.ItemsSource.Cast<DeviceInfo>().AllEx(p => p.Items, q => q.Checked == true);
        }     
    }
}
