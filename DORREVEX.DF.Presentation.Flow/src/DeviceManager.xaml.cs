/*
 * Code-behind for a device management view. Clicking a row checkbox leaves at most the clicked
 * device checked across the tree's ItemsSource. The progress control's start, stop and exit events
 * go to DeviceManagerViewModel commands, and an exception, or a false result on start, cancels the
 * step by clearing IsContinue. The two mirror buttons animate the parent Window's height between
 * 700 and 860.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Forensic.Commons;
using Forensic.Commons.WCFClient;
using Forensic.DataParse.Api;
using Forensic.DataParse.Dto;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using VinCore;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Presentation.ViewControl;

using DORREVEX.Presentation.Core.Control;
using Forensic.Commons.Soft;
using Forensic.Commons.Dialog;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Presentation.ViewControl.Flow;
using DORREVEX.DF.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 客户设备管理
    /// </summary>
    public partial class DeviceManager : UserControl, IView
    {
        public DeviceManager()
        {

            InitializeComponent();
        }

        public Domain.Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
            }
        }

        /// <summary>
        /// Case
        /// </summary>
        Domain.Case _Case;

        /// <summary>
        /// 选择 复选框被选中
        /// 设计逻辑：具有单选功能
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The checkbox sits in a grid cell, so its DataContext is the cell data and the bound
            // DeviceInfo is reached through RowData.Row.
            EditGridCellData editGridCellData = (cb as FrameworkElement).DataContext as EditGridCellData;
            DeviceInfo device = (editGridCellData as GridCellData).RowData.Row as DeviceInfo;

            // IsChecked is a nullable bool, so an indeterminate state is copied as well.
            device.Checked = cb.IsChecked;

            IEnumerable<DeviceInfo> items = treeView.ItemsSource as IEnumerable<DeviceInfo>;
            // Every other device reached by the traversal is cleared, which turns the checkboxes
            // into single selection; the clicked device keeps the state set above.
            DevicekLogic.Single.Traversal(items, (d) =>
            {
                if (d != device)
                {
                    d.Checked = false;
                }

            });

            // Refreshing the tree redraws the checkboxes that were cleared in code rather than by
            // the user.
            treeView.Refresh();
        }

        /// <summary>
        /// 镜像方式被选中
        /// </summary>
        private void btMirror_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The button takes focus only when it changes to enabled, not when it is disabled.
            if ((bool)e.NewValue)
            {
                (sender as Button).Focus();
            }
        }

        /// <summary>
        /// 开始镜像
        /// </summary>
        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            try
            {
                // A false result from the mirror command stops the progress control from starting,
                // the same as an exception.
                if (!(this.GetViewModel<DeviceManagerViewModel>())._DoMirrorCommand())
                {
                    e.IsContinue = false;
                }
            }
            catch
            {
                e.IsContinue = false;
            }
        }

        /// <summary>
        /// 停止镜像
        /// </summary>
        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            try
            {
                (this.GetViewModel<DeviceManagerViewModel>())._DoStopCommand();
            }
            catch
            {
                // A failed stop leaves the progress control in its current state by clearing
                // IsContinue.
                e.IsContinue = false;
            }
        }

        /// <summary>
        /// 退出镜像
        /// </summary>
        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            try
            {
                this.GetViewModel<DeviceManagerViewModel>()._DoCancelCommand();
            }
            catch
            {
                // A failed cancel likewise keeps the control from exiting.
                e.IsContinue = false;
            }
        }

        private void E01MirrorButton_Click(object sender, RoutedEventArgs e)
        {
            // The view must be the direct content of a Window, or ancestor is null.
            Window ancestor = this.Parent as Window;

            // The window grows only from exactly 700. A click while it is already 860, or
            // mid-animation, does nothing.
            if (ancestor.Height != 700)
            {
                return;
            }

            System.Windows.Media.Animation.DoubleAnimation heightAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            heightAnimation.From = 700;
            heightAnimation.To = 860;
            // The window grows from 700 to 860 over half a second.
            heightAnimation.Duration = new Duration(TimeSpan.Parse("0:0:0.5"));

            ancestor.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);
        }

        private void DDMirrorButton_Click(object sender, RoutedEventArgs e)
        {
            Window ancestor = this.Parent as Window;
            System.Windows.Media.Animation.DoubleAnimation heightAnimation = new System.Windows.Media.Animation.DoubleAnimation();

            // From is fixed at 860 whatever the current height is. The zero duration below makes
            // the shrink to 700 immediate.
            heightAnimation.From = 860;
            heightAnimation.To = 700;
            heightAnimation.Duration = new Duration(TimeSpan.Parse("0:0:0"));

            ancestor.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);
        }
    }
}
