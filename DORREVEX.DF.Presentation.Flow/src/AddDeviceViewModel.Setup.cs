using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.CommonEnum;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddDeviceViewModel
    {
        #region
        /// <summary>
        /// This field is static, so one error tip is shared by every AddDeviceViewModel instance.
        /// </summary>
        private static string _DeviceErrTip;
        private bool _AddButtonIsEnabled;
        private AddDeviceType _AddDeviceType;
        private ObservableCollection<AddDeviceTypeInfo> _AddDeviceTypeInfos;
        private bool _IsShowStopLoading;
        private IChildNodesSelector _ChildNodesSelector;
        private List<DeviceInfo> _ItemsSource;
        private IEnumerable<GridViewColumn> _ColumnsSource;
        private ObservableCollection<AddDeviceInfo> _MirrorItemsSource;
        private IList _MirrorSelectedItems;
        private IEnumerable<IGridViewColumn> _MirrorColumnsSource;
        private ObservableCollection<AddDeviceInfo> _FileItemsSource;
        private IList _FileSelectedItems;
        private IEnumerable<IGridViewColumn> _FileColumnsSource;
        private bool _IsAutoAnalyze;
        private IList _RaidDeviceSelectedItems;
        private ObservableCollection<DeviceInfo> _RaidDeviceItemsSource;
        private List<GridViewColumn> _RaidColumnsSource;
        private IList _MirrorRaidDeviceSelectedItems;
        private ObservableCollection<AddDeviceInfo> _MirrorRaidDeviceItemsSource;
        private List<IGridViewColumn> _MirrorRaidColumnsSource;
        private DefaultAsynNotify _AsynNotify;
        private AddDeviceBehavior behavior;
        private IList<Code> _ManufacturerData;
        private Code _ManufacturerSelectedItem;
        private IList<Code> _RotateModData;
        private Code _RotateModSelectedItem;
        private IList<Code> _RaidTypeData;
        private Code _RaidTypeSelectedItem;
        private IList<Code> _SectorSizeData;
        private Code _SectorSizeSelectedItem;
        private int _DeviceCount;
        private int _DelaySize;
        private bool _RotateMod;
        private bool _Manufacturer;
        private bool _SectorSize;
        private bool _LazyCheck;
        private bool _LazyCheckIsErr;
        private bool _IsErr;
        private bool _BlockCanUse;
        private bool _isCheckedBitlockerDevice;
        #endregion

        #region 刷新本地设备
        /// <summary>
        /// The local devices as last loaded; the lost-partition scan works on them.
        /// </summary>
        internal List<DeviceInfo> _TempItemsSource;
        #endregion

        #region 私有方法
        private RelayCommand _NextCommand;
        private RelayCommand _CancelCommand;
        private RelayCommand _SectorScanLossCommand;
        private RelayCommand<DeviceInfo> _EditBitLockerCommand;
        private RelayCommand<IList> _GridViewMirrorLoadCommand;
        private RelayCommand _AddMirrorCommand;
        private RelayCommand _DeleteMirrorCommand;
        private RelayCommand _UpMirrorCommand;
        private RelayCommand _DownMirrorCommand;
        private RelayCommand _FirstMirrorCommand;
        private RelayCommand _LastMirrorCommand;
        private RelayCommand<IList> _GridViewFileLoadCommand;
        private RelayCommand _AddFileCommand;
        private RelayCommand _AddFloderCommand;
        private RelayCommand _DeleteFileCommand;
        private RelayCommand _UpFileCommand;
        private RelayCommand _DownFileCommand;
        private RelayCommand _FirstFileCommand;
        private RelayCommand _LastFileCommand;
        private RelayCommand<IList> _GridViewRaidLoadCommand;
        private RelayCommand<IList> _GridViewMirrorRaidLoadCommand;
        private RelayCommand _AddRaidSourceCommand;
        private RelayCommand _AddMirrorRaidSourceCommand;
        private RelayCommand _DeleteRaidSourceCommand;
        private RelayCommand _UpRaidSourceCommand;
        private RelayCommand _DownRaidSourceCommand;
        private RelayCommand _FirstRaidSourceCommand;
        private RelayCommand _LastRaidSourceCommand;
        private RelayCommand _AddNullRaidSourceCommand;
        private RelayCommand _AutoAnalyzeCommand;
        #endregion

        #region 公共方法
        /// <summary>
        /// Sets up the add-device page for a case. It builds the type tree, empty lists for each
        /// source kind, combo boxes preset to their first choice and every command. It then runs
        /// the auto-analyze handler and loads the local devices.
        /// </summary>
        public AddDeviceViewModel(Case @case) : base(@case)
        {
            AddButtonIsEnabled = true;
            AddDeviceType = AddDeviceType.Local;
            // The tree has one root labelled with the case name. The four source kinds hang under
            // it, labelled by their enum names.
            AddDeviceTypeInfo root = new AddDeviceTypeInfo { Label = Case.Name, InfoType = AddDeviceTypeInfoType.Root };
            // The order of this array is the order the kinds appear under the root.
            foreach (AddDeviceTypeInfoType type in new[] { AddDeviceTypeInfoType.Local, AddDeviceTypeInfoType.Mirror, AddDeviceTypeInfoType.File, AddDeviceTypeInfoType.RAID })
            {
                root.Items.Add(new AddDeviceTypeInfo { Label = type.ToString(), InfoType = type });
            }
            AddDeviceTypeInfos = new ObservableCollection<AddDeviceTypeInfo> { root };
            ChildNodesSelector = GetDeviceInfoChildNodesSelector();
            ColumnsSource = DeviceInfo.GetGridViewColumns();
            ItemsSource = new List<DeviceInfo>();
            MirrorItemsSource = new ObservableCollection<AddDeviceInfo>();
            FileItemsSource = new ObservableCollection<AddDeviceInfo>();
            RaidDeviceItemsSource = new ObservableCollection<DeviceInfo>();
            MirrorRaidDeviceItemsSource = new ObservableCollection<AddDeviceInfo>();
            // All four properties get the same empty list instance. None is null before its grid
            // hands over a selection, but a change made through one shows in all four.
            MirrorSelectedItems = FileSelectedItems = RaidDeviceSelectedItems = MirrorRaidDeviceSelectedItems = new List<object>();

            ManufacturerData = _Codes<DORREVEX.DF.Domain.Manufacturer>();
            RotateModData = _Codes<DORREVEX.DF.Domain.RotateMod>();
            RaidTypeData = _Codes<RaidType>();
            SectorSizeData = _Codes<DORREVEX.DF.Domain.SectorSize>();
            // Index 0 needs every enum to have at least one value, or this throws. The first entry
            // is the member with the lowest underlying value.
            ManufacturerSelectedItem = ManufacturerData[0];
            RotateModSelectedItem = RotateModData[0];
            RaidTypeSelectedItem = RaidTypeData[0];
            SectorSizeSelectedItem = SectorSizeData[0];
            DelaySize = 1;
            VisibilityDisk = Visibility.Visible;
            VisibilityMirror = Visibility.Visible;
            // The completion callback is set before any command exists that could start an add.
            AsynNotify = new DefaultAsynNotify { OnCompleted = _AddDeviceCompleted };

            NextCommand = new RelayCommand(_DoNextCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
            SectorScanLossCommand = new RelayCommand(_DoSectorScanLossCommand);
            EditBitLockerCommand = new RelayCommand<DeviceInfo>(OnEditBitLockerCommand);
            GridViewMirrorLoadCommand = new RelayCommand<IList>(_DoGridViewMirrorLoadCommand);
            AddMirrorCommand = new RelayCommand(_DoAddMirrorCommand);
            DeleteMirrorCommand = new RelayCommand(_DoDeleteMirrorCommand);
            UpMirrorCommand = new RelayCommand(_DoUpMirrorCommand);
            DownMirrorCommand = new RelayCommand(_DoDownMirrorCommand);
            FirstMirrorCommand = new RelayCommand(_DoFirstMirrorCommand);
            LastMirrorCommand = new RelayCommand(_DoLastMirrorCommand);
            GridViewFileLoadCommand = new RelayCommand<IList>(_DoGridViewFileLoadCommand);
            AddFileCommand = new RelayCommand(_DoAddFileCommand);
            AddFloderCommand = new RelayCommand(_DoAddFloderCommand);
            DeleteFileCommand = new RelayCommand(_DoDeleteFileCommand);
            UpFileCommand = new RelayCommand(_DoUpFileCommand);
            DownFileCommand = new RelayCommand(_DoDownFileCommand);
            FirstFileCommand = new RelayCommand(_DoFirstFileCommand);
            LastFileCommand = new RelayCommand(_DoLastFileCommand);
            GridViewRaidLoadCommand = new RelayCommand<IList>(_DoGridViewRaidLoadCommand);
            GridViewMirrorRaidLoadCommand = new RelayCommand<IList>(_DoGridViewMirrorRaidLoadCommand);
            AddRaidSourceCommand = new RelayCommand(_DoAddRaidSourceCommand);
            AddMirrorRaidSourceCommand = new RelayCommand(_DoAddMirrorRaidSourceCommand);
            DeleteRaidSourceCommand = new RelayCommand(_DoDeleteRaidSourceCommand);
            UpRaidSourceCommand = new RelayCommand(_DoUpRaidSourceCommand);
            DownRaidSourceCommand = new RelayCommand(_DoDownRaidSourceCommand);
            FirstRaidSourceCommand = new RelayCommand(_DoFirstRaidSourceCommand);
            LastRaidSourceCommand = new RelayCommand(_DoLastRaidSourceCommand);
            AddNullRaidSourceCommand = new RelayCommand(_DoAddNullRaidSourceCommand);
            AutoAnalyzeCommand = new RelayCommand(_DoAutoAnalyzeCommand);
            // Runs the auto-analyze handler once at start, only after every command above has been
            // created.
            _DoAutoAnalyzeCommand();

            // Local devices load last, once the lists, selections and commands are in place.
            RefershLocalDevice();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// The values of an enum as choices of a combo box.
        /// </summary>
        private static IList<Code> _Codes<T>() where T : struct, Enum
        {
            // Enum.GetValues orders members by underlying value, not by declaration. For enum { A
            // = 2, B = 1 } the list is B (1), then A (2). A member whose value falls outside int
            // range makes Convert.ToInt32 throw.
            return Enum.GetValues(typeof(T)).Cast<T>().Select(v => new Code { Name = v.ToString(), Value = Convert.ToInt32(v) }).ToList();
        }
        #endregion
    }
}
