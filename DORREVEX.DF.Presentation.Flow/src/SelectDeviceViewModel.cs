/*
 * Backs a device selection page through bindable properties for the device list, grid columns,
 * child-node selector and Enter button state, each raising a change notification under its own
 * name. _DoEnterCommand and _DoCancelCommand report the outcome through Completed, tagged with the
 * matching SelectDeviceBehavior value and the current View. _DoDataLoaded fills the device list
 * from the case and then hides the loading indicator. Subclasses can change the device source, the
 * child-node selector and the Enter handling by overriding the virtual methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows;
using DORREVEX.DF.Domain.Surface;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Graph;
using DORREVEX.DF.Domain.Graph.Surface;
using DORREVEX.DF.Domain.Graph.Surface.Table;
using DORREVEX.DF.Plugin.WindowsDataParse.Page;
using DORREVEX.DF.Plugin.WindowsDataParse.TaskGroup;
using DORREVEX.XDD.DataFile.Model.Operation;
using DORREVEX.XDD.DataFile.Model.Operation.Disk;
using DORREVEX.XDD.DataFile.Model.Operation.File;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 设备选择ViewModel
    /// </summary>
    public partial class SelectDeviceViewModel : DORREVEX.Presentation.Core.DFPageViewModelBase
    {
        /// <summary>
        /// 子节点选择委托
        /// </summary>
        /// <returns></returns>
        protected virtual DeviceInfoChildNodesSelector GetDeviceInfoChildNodesSelector()
        {
            // Builds a new selector on each call, with the partition display switched on.
            DeviceInfoChildNodesSelector selector = new DeviceInfoChildNodesSelector();
            selector.IsShowPartition = true;
            return selector;
        }
        #region 其它方法
        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <returns></returns>
        protected virtual List<DeviceInfo> GetDevice()
        {
            // Reads every device the case reports and converts the whole set to DeviceInfo objects
            // in one call.
            var list = DeviceInfo.Convert(Case.GetAllDevice());
            return list;
        }

        #endregion

        #region 绑定属性
        /// <summary>
        /// 进入按钮是否被启动
        /// </summary>
        private bool _EnterButtonIsEnabled;
        public bool EnterButtonIsEnabled
        {
            get
            {
                return _EnterButtonIsEnabled;
            }
            set
            {
                _EnterButtonIsEnabled = value;
                // The string passed here must match the property name exactly, or bound controls
                // will not refresh. The same rule holds for the other setters below.
                OnPropertyChanged("EnterButtonIsEnabled");
            }
        }
        /// <summary>
        /// 进入Button名字
        /// </summary>
        private string _EnterButtonLabel;
        public string EnterButtonLabel
        {
            get
            {
                return _EnterButtonLabel;
            }
            set
            {
                _EnterButtonLabel = value;
                OnPropertyChanged("EnterButtonLabel");
            }
        }
        /// <summary>
        /// 数据源
        /// </summary>
        private IEnumerable<DeviceInfo> _ItemsSource;
        public IEnumerable<DeviceInfo> ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                _ItemsSource = value;
                OnPropertyChanged("ItemsSource");
            }
        }
        /// <summary>
        /// 表格列源
        /// </summary>
        private IEnumerable<GridViewColumn> _ColumnsSource;
        public IEnumerable<GridViewColumn> ColumnsSource
        {
            get
            {
                return _ColumnsSource;
            }
            set
            {
                _ColumnsSource = value;
                OnPropertyChanged("ColumnsSource");
            }
        }
        /// <summary>
        /// 子节点选择
        /// </summary>
        private IChildNodesSelector _ChildNodesSelector;
        public IChildNodesSelector ChildNodesSelector
        {
            get
            {
                return _ChildNodesSelector;
            }
            set
            {
                _ChildNodesSelector = value;
                OnPropertyChanged("ChildNodesSelector");
            }
        }
        #endregion

        #region 进入,取消命令
        /// <summary>
        /// 进入按钮命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand EnterCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 进入命令处理
        /// </summary>
        protected virtual void _DoEnterCommand()
        {
            // One args object carries View and the behavior type to either Completed or Error.
            System.Wpf.Control.DorrevexPageEventArgs args = new System.Wpf.Control.DorrevexPageEventArgs();
            args.View = View;
            try
            {
                // The behavior type is set before Completed, so the handler can tell Enter from
                // Cancel.
                args.BehaviorType = SelectDeviceBehavior.Enter;
                Completed(args);
            }
            catch (Exception ex)
            {
                // If Completed throws, the exception is stored on the same args and passed to
                // Error instead of propagating. Those args still carry View and BehaviorType
                // Enter.
                args.Error = ex;
                Error(args);
            }
        }
        /// <summary>
        /// 取消按钮命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand CancelCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 取消命令处理
        /// </summary>
        private void _DoCancelCommand()
        {
            // Unlike Enter, Cancel has no try/catch, so an exception thrown by Completed reaches
            // the caller.
            System.Wpf.Control.DorrevexPageEventArgs args = new System.Wpf.Control.DorrevexPageEventArgs();
            args.View = View;
            args.BehaviorType = SelectDeviceBehavior.Cancel;
            Completed(args);
        }
        #endregion

        #region 数据加载完成处理
        private void _DoDataLoaded(object o)
        {
            // The list is assigned first, which raises its notification, and the loading indicator
            // is hidden afterwards. Devices are read again on each call, so a later load replaces
            // the whole list.
            ItemsSource = GetDevice();
            IsShowLoading = false;
        }
        #endregion

    }
}
