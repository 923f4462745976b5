/*
 * Code-behind for a device-adding view, where a tree of AddDeviceTypeInfo nodes decides which one
 * of four panels (add_local, add_raid, add_file, add_mirror) is visible and sets the view model's
 * AddDeviceType to match. Action-type nodes are never kept as the selection: the previously
 * selected node is put back once the dispatcher is idle. Progress-control start, stop and exit
 * events are forwarded to the view model, and a false result clears IsContinue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using System.Windows.Threading;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.DF.Utility;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddDevice : UserControl
    {
        /// <summary>
        /// 再加载控件时选择第一个节点，使得显示第一个设备配置界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AddDeviceViewModel model = this.GetViewModel<AddDeviceViewModel>();
            // Indexes the first item of the first group, so AddDeviceTypeInfos and that group's
            // Items must both be non-empty or this throws.
            tree.SetSelectedValue(model.AddDeviceTypeInfos[0].Items[0]);
        }

        /// <summary>
        /// 节点选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tree_OnSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            // Selection changes to anything that is not an AddDeviceTypeInfo, including a null new
            // item, are ignored.
            AddDeviceTypeInfo addinfo = e.NewItem as AddDeviceTypeInfo;

            if (addinfo == null)
            {
                return;
            }

            if (addinfo.InfoType == AddDeviceTypeInfoType.Action)
            {
                // The restore is queued at ApplicationIdle instead of run inline, so it runs after
                // the tree has finished handling this change. e.OldItem arrives as the s argument
                // of RestoreSelection, and the args are null; the DragEventArgs handler type only
                // supplies a matching two-argument signature.
                this.Dispatcher.BeginInvoke(new EventHandler<DragEventArgs>(RestoreSelection), DispatcherPriority.ApplicationIdle, e.OldItem, null);
                return;
            }
            AddDeviceViewModel model = this.GetViewModel<AddDeviceViewModel>();

            // Each case shows exactly one panel, collapses the other three and records the
            // matching AddDeviceType. For example, a RAID node shows add_raid and sets
            // AddDeviceType.Raid.
            switch ((tree.GetSelectedValue() as AddDeviceTypeInfo).InfoType)
            {
                case AddDeviceTypeInfoType.Local:
                    add_local.Visibility = Visibility.Visible;
                    add_mirror.Visibility = Visibility.Collapsed;
                    add_file.Visibility = Visibility.Collapsed;
                    add_raid.Visibility = Visibility.Collapsed;
                    model.AddDeviceType = AddDeviceType.Local;
                    return;
                case AddDeviceTypeInfoType.RAID:
                    add_local.Visibility = Visibility.Collapsed;
                    add_mirror.Visibility = Visibility.Collapsed;
                    add_file.Visibility = Visibility.Collapsed;
                    add_raid.Visibility = Visibility.Visible;
                    model.AddDeviceType = AddDeviceType.Raid;
                    return;
                case AddDeviceTypeInfoType.File:
                    add_local.Visibility = Visibility.Collapsed;
                    add_mirror.Visibility = Visibility.Collapsed;
                    add_file.Visibility = Visibility.Visible;
                    add_raid.Visibility = Visibility.Collapsed;
                    model.AddDeviceType = AddDeviceType.File;
                    return;
                case AddDeviceTypeInfoType.Mirror:
                    add_local.Visibility = Visibility.Collapsed;
                    add_mirror.Visibility = Visibility.Visible;
                    add_file.Visibility = Visibility.Collapsed;
                    add_raid.Visibility = Visibility.Collapsed;
                    model.AddDeviceType = AddDeviceType.Mirror;
                    return;
                // Any other node type leaves the panels and the model unchanged.
                default:
                    return;
            }
        }

        /// <summary>
        /// Runs from the dispatcher queue with s holding the previously selected item; a is not
        /// used.
        /// </summary>
        private void RestoreSelection(object s, DragEventArgs a)
        {
            tree.SetSelectedValue(s);
        }

        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            AddDeviceViewModel model = this.GetViewModel<AddDeviceViewModel>();

            // A false result from Star stops the progress control by setting IsContinue to false;
            // otherwise IsContinue is left as it came in.
            if (model.Star() == false)
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            AddDeviceViewModel model = this.GetViewModel<AddDeviceViewModel>();
            // Same rule as the start handler, applied to Stop.
            if (model.Stop() == false)
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            AddDeviceViewModel model = this.GetViewModel<AddDeviceViewModel>();
            // Same rule again, applied to Exit.
            if (model.Exit() == false)
            {
                e.IsContinue = false;
            }
        }
    }
}
