/*
 * Drives an add-device page with four ways to add evidence to the current case: local physical
 * disks, whole-disk image files, single files and folders, and RAID arrays built from disks or
 * from images. Commands fill and reorder the lists through file dialogs, a device selector and a
 * move helper. Star then validates the list chosen by AddDeviceType and hands it to Case together
 * with a fresh DefaultAsynNotify. That notifier's OnCompleted runs _AddDeviceCompleted, which
 * resets the page state and raises Completed. IsOperating, the RAID error flags, DeviceCount and
 * the two RAID visibility values are shared between the commands and Star, so changing one path
 * usually means checking the others.
 */
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Utility;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.CommonEnum;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Presentation.ViewControl;
using Helper = System.Utility.Helper;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary> 
    /// 数据集合类 
    /// </summary> 
    public partial class AddDeviceViewModel : DORREVEX.Presentation.Core.DFPageViewModelBase
    {
        /// <summary>
        /// Static constructor. The text is read once, so it is not re-read if the active language
        /// changes later.
        /// </summary>
        static AddDeviceViewModel()
        {
            // The device-limit message is loaded once per type and shared by every add path that
            // enforces the 128-row limit.
            _DeviceErrTip = Language.Get("LANGKEY_TianJiaDeSheBeiZongShuBuNengCh_03097");
        }

        #region 刷新本地设备

        /// <summary>
        /// 刷新本地设备
        /// </summary>
        #region
        public void RefershLocalDevice()
        {
            // LoadingContent is set before the indicator is switched on, so the indicator never
            // shows stale text from an earlier Stop.
            LoadingContent = Language.Get("LANGKEY_ZhengZaiJiaZaiShuJuQingShaoDen_03117");
            // Turned off only from the pool thread below, once ItemsSource has been replaced.
            IsShowLoading = true;
            // Loading runs on a pool thread. The 500 ms pause lets the loading indicator show
            // before the device query blocks.
            ThreadPool.QueueUserWorkItem(o =>
            {
                Thread.Sleep(500);
                // ItemsSource is assigned from the pool thread, so its change notification is
                // raised off the UI thread.
                ItemsSource = GetDevice();
                // Cleared only after the new list is assigned, so the indicator covers both the
                // pause and the device query.
                IsShowLoading = false;
            });
        }
        #endregion
        /// <summary>
        /// 刷新本地设备,带参数选择相应类型
        /// </summary>
        #region
        public void RefershLocalDeviceEx()
        {
            // Works on the list ItemsSource already holds and does not query Case again.
            List<Disk> disks = new List<Disk>();
            // Rebuilds the list keeping only entries whose Data is a Disk, dropping every other
            // kind of entry.
            foreach (DeviceInfo item in ItemsSource)
            {
                // The type test is also false when Data is null, so such rows are dropped as well.
                if (item.Data is Disk)
                {
                    disks.Add(item.Data as Disk);
                }
            }
            // Replaces ItemsSource with freshly converted wrappers and raises its change
            // notification. _TempItemsSource is left as it was.
            ItemsSource = DeviceInfo.Convert(disks);
        }
        #endregion

        /// <summary>
        /// 获取子节点筛选器
        /// </summary>
        /// <returns></returns>
        #region
        protected virtual DeviceInfoChildNodesSelector GetDeviceInfoChildNodesSelector()
        {
            // Derived pages can override this to hide partitions.
            return new DeviceInfoChildNodesSelector { IsShowPartition = true };
        }
        #endregion

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <returns></returns>
        #region
        public virtual List<DeviceInfo> GetDevice()
        {
            // Case is queried once, but the resulting sequence is enumerated twice by the two
            // Convert calls below.
            IEnumerable<Disk> allDevice = Case.GetAllDevice();
            // Convert is called twice, so _TempItemsSource and the returned list hold separate
            // DeviceInfo objects over the same disks.
            _TempItemsSource = DeviceInfo.Convert(allDevice);
            // RefershLocalDevice assigns this list to ItemsSource. Derived pages can override
            // GetDevice to change what is listed.
            return DeviceInfo.Convert(allDevice);
        }
        #endregion

        #endregion

        #region

        /// <summary>
        /// 是否可以进行下一步(处理自动跳转问题，如果数据返回很快则不走快速通道也能完成跳转)
        /// </summary>
        public bool AddButtonIsEnabled
        {
            // Bound enable state of the add button.
            get
            {
                return _AddButtonIsEnabled;
            }
            set
            {
                // Set to false when a local add starts, in Star and in _DoNextCommand, and back to
                // true by _AddDeviceCompleted.
                _AddButtonIsEnabled = value;
                OnPropertyChanged("AddButtonIsEnabled");
            }
        }

        /// <summary>
        /// Chooses which branch Star and _DoNextCommand run. The setter raises no change
        /// notification, so a bound view is not told when code changes it.
        /// </summary>
        public AddDeviceType AddDeviceType
        {
            get
            {
                return _AddDeviceType;
            }
            set
            {
                _AddDeviceType = value;
            }
        }

        /// <summary>
        /// 添加设备所有类型信息
        /// </summary>
        public ObservableCollection<AddDeviceTypeInfo> AddDeviceTypeInfos
        {
            // Type entries the page offers. Notifies on replacement so a bound selector refreshes.
            get
            {
                return _AddDeviceTypeInfos;
            }
            set
            {
                _AddDeviceTypeInfos = value;
                OnPropertyChanged("AddDeviceTypeInfos");
            }
        }
        /// <summary>
        /// Drives the indicator shown by Stop. It is separate from IsShowLoading, so stopping and
        /// loading have their own indicators.
        /// </summary>
        public bool IsShowStopLoading
        {
            get { return _IsShowStopLoading; } 
            set { _IsShowStopLoading = value; OnPropertyChanged("IsShowStopLoading"); }
        }
        #region 添加物理设备

        /// <summary>
        /// Notifies on replacement so the bound tree picks up a new selector.
        /// </summary>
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

        /// <summary>
        /// Device tree for the Local tab. Star, _DoAddDevice and OnEditBitLockerCommand all read
        /// its check state. It is replaced as a whole by the refresh methods rather than edited in
        /// place, which is why the setter notifies.
        /// </summary>
        public List<DeviceInfo> ItemsSource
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
        /// Column set for the local device grid. Notifies on replacement.
        /// </summary>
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
        #endregion

        #region 添加镜像文件

        /// <summary>
        /// Image rows for the Mirror tab. Add, delete and move commands edit it in place, and Star
        /// turns each row into a FileX in the list's current order.
        /// </summary>
        public ObservableCollection<AddDeviceInfo> MirrorItemsSource
        {
            get
            {
                return _MirrorItemsSource;
            }
            set
            {
                _MirrorItemsSource = value;
                OnPropertyChanged("MirrorItemsSource");
            }
        }

        /// <summary>
        /// Holds the grid's own selection list, stored as a reference by GridViewMirrorLoadCommand.
        /// The setter raises no notification.
        /// </summary>
        public IList MirrorSelectedItems
        {
            get
            {
                return _MirrorSelectedItems;
            }
            set
            {
                _MirrorSelectedItems = value;
            }
        }

        /// <summary>
        /// Column set for the image grid.
        /// </summary>
        public IEnumerable<IGridViewColumn> MirrorColumnsSource
        {
            get
            {
                return _MirrorColumnsSource;
            }
            set
            {
                _MirrorColumnsSource = value;
                OnPropertyChanged("MirrorColumnsSource");
            }
        }
        #endregion

        #region 添加分区镜像文件

        /// <summary>
        /// Rows for the file and folder tab. Files and folders share this list, and Star passes
        /// each row's ItemType on so every FileX keeps its kind.
        /// </summary>
        public ObservableCollection<AddDeviceInfo> FileItemsSource
        {
            get
            {
                return _FileItemsSource;
            }
            set
            {
                _FileItemsSource = value;
                OnPropertyChanged("FileItemsSource");
            }
        }

        /// <summary>
        /// Holds the file grid's selection list, stored by GridViewFileLoadCommand. The delete and
        /// move commands enumerate it.
        /// </summary>
        public IList FileSelectedItems
        {
            get
            {
                return _FileSelectedItems;
            }
            set
            {
                _FileSelectedItems = value;
            }
        }

        public IEnumerable<IGridViewColumn> FileColumnsSource
        {
            get
            {
                return _FileColumnsSource;
            }
            set
            {
                _FileColumnsSource = value;
                OnPropertyChanged("FileColumnsSource");
            }
        }
        #endregion

        #region 添加Raid组合镜像

        /// <summary>
        /// Passed to Case.AddRaidDevices. _DoAutoAnalyzeCommand reads it to switch the manual RAID
        /// settings on or off.
        /// </summary>
        public bool IsAutoAnalyze
        {
            get
            {
                return _IsAutoAnalyze;
            }
            set
            {
                _IsAutoAnalyze = value;
                OnPropertyChanged("IsAutoAnalyze");
            }
        }

        /// <summary>
        /// Set by GridViewRaidLoadCommand. The RAID delete and move commands enumerate it, so it
        /// must be set before they run.
        /// </summary>
        public IList RaidDeviceSelectedItems
        {
            get
            {
                return _RaidDeviceSelectedItems;
            }
            set
            {
                _RaidDeviceSelectedItems = value;
            }
        }

        /// <summary>
        /// Disk-based RAID members, placeholders included. Star projects them into
        /// RaidPackingSources in this order, so moving rows changes the member order sent to Case.
        /// </summary>
        public ObservableCollection<DeviceInfo> RaidDeviceItemsSource
        {
            get
            {
                return _RaidDeviceItemsSource;
            }
            set
            {
                _RaidDeviceItemsSource = value;
                OnPropertyChanged("RaidDeviceItemsSource");
            }
        }

        /// <summary>
        /// Column set for the disk-based RAID grid.
        /// </summary>
        public List<GridViewColumn> RaidColumnsSource
        {
            get
            {
                return _RaidColumnsSource;
            }
            set
            {
                _RaidColumnsSource = value;
                OnPropertyChanged("RaidColumnsSource");
            }
        }

        /// <summary>
        /// Set by GridViewMirrorRaidLoadCommand. The RAID delete and move commands read it
        /// alongside the disk selection.
        /// </summary>
        public IList MirrorRaidDeviceSelectedItems
        {
            get
            {
                return _MirrorRaidDeviceSelectedItems;
            }
            set
            {
                _MirrorRaidDeviceSelectedItems = value;
            }
        }

        /// <summary>
        /// Image-based RAID members, placeholders included. The add commands clear this list and
        /// RaidDeviceItemsSource against each other, so at most one of the two lists is filled
        /// after an add.
        /// </summary>
        public ObservableCollection<AddDeviceInfo> MirrorRaidDeviceItemsSource
        {
            get
            {
                return _MirrorRaidDeviceItemsSource;
            }
            set
            {
                _MirrorRaidDeviceItemsSource = value;
                OnPropertyChanged("MirrorRaidDeviceItemsSource");
            }
        }

        /// <summary>
        /// Column set for the image-based RAID grid.
        /// </summary>
        public List<IGridViewColumn> MirrorRaidColumnsSource
        {
            get
            {
                return _MirrorRaidColumnsSource;
            }
            set
            {
                _MirrorRaidColumnsSource = value;
                OnPropertyChanged("MirrorRaidColumnsSource");
            }
        }
        #endregion
        #endregion

        #region

        /// <summary>
        /// 页面关闭触发
        /// </summary>
        #region
        public override bool CloseingWindow()
        {
            // IsOperating is set when a Local, Mirror or File add is dispatched and cleared only
            // in _AddDeviceCompleted. Closing therefore stays blocked until the case reports
            // completion.
            if (IsOperating)
            {
                // Closing is refused while an add is running, and the user is told why.
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_ZhengZaiJiaZaiSheBeiBuNengGuan_03118"), false, true);
                return false;
            }
            return true;
        }
        #endregion

        #endregion

        #region 公共方法

        /// <summary>
        /// 开始
        /// </summary>
        /// <returns></returns>
        #region
        public bool Star()
        {
            // Starts as true. Each failed check sets it to false, and only a true result writes
            // the screenshot log and reaches the caller as success.
            bool isSuccess = true;
            // The try covers validation and dispatch, so any exception from a Case call ends in
            // the catch below with a false result.
            try
            {
                // The flag is recomputed in OnEditBitLockerCommand. A checked BitLocker partition
                // that is not yet verified blocks every add type.
                if (IsCheckedBitlockerDevice)
                {
                    DorrevexMessageBox.ShowInfo("当前有选中未解密的BitLocker分区，请重新输入密码后开始！", true, true);
                    isSuccess = false;
                }
                else
                {
                    // A new notifier is created for each start, so Stop and the completion
                    // callback refer to the current operation.
                    AsynNotify = new DefaultAsynNotify();
                    // OnCompleted is wired before any Case call receives the notifier, so even a
                    // completion that arrives at once still reaches _AddDeviceCompleted.
                    AsynNotify.OnCompleted = _AddDeviceCompleted;
                    // Default tab name for the screenshot log. Most branches replace it once they
                    // dispatch an add. The image-based RAID branch keeps this default.
                    string typename = Language.Get("LANGKEY_TianJiaSheBeiJieMian_03119");

                    #region 分支判断

                    // Exactly one branch runs, chosen by AddDeviceType. A type matching none of
                    // these leaves isSuccess true, and only the screenshot log is written.
                    if (AddDeviceType == AddDeviceType.Local)
                    {
                        // AllEx tests the child items. The add goes ahead when at least one node
                        // is not explicitly unchecked.
                        if (!ItemsSource.AllEx((p) => p.Items, (q) => q.Checked == false))
                        {
                            // _DoAddDevice sets IsOperating and sends the whole tree to Case. It
                            // runs before typename and the button change, so if it throws, both
                            // are skipped and the catch reports the error.
                            _DoAddDevice();
                            typename = Language.Get("LANGKEY_TianJiaWuLiSheBeiJieMianSheZhi_03121");
                            // Stays disabled until _AddDeviceCompleted re-enables it when the case
                            // reports completion.
                            AddButtonIsEnabled = false;
                        }
                        else
                        {
                            DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingZhiShaoXuanZeYiGeYingPanHu_03120"), true, true);
                            isSuccess = false;
                        }
                    }
                    else if (AddDeviceType == AddDeviceType.Mirror)
                    {
                        // An empty list shows a message instead. Select is deferred, so the FileX
                        // objects are built when Case enumerates the sequence, not at this line.
                        if (MirrorItemsSource.Any())
                        {
                            // IsOperating makes CloseingWindow refuse to close the page until
                            // _AddDeviceCompleted clears it.
                            IsOperating = true;
                            // The display name appends the alias in parentheses only when it is
                            // valid, for example "disk.img (A)". Otherwise the raw alias is
                            // concatenated as is.
                            Case.AddMirrorDevices(MirrorItemsSource.Select(p => new FileX()
                            {
                                Alias = p.Alias,
                                Name = p.Name,
                                DisplayName = p.Name + (TypeExtension.IsValid(p.Alias) ? " (" + p.Alias + ")" : p.Alias),
                                Size = p.Size,
                                FullPath = p.Path,
                                Path = p.Path,
                                Type = p.ItemType,
                                Attributes = p.Attributes,
                            }), AsynNotify, (partition, physicalDeviceType, mirrorPath) =>
                            {
                                // The BitLocker callback can arrive off the UI thread, so the key
                                // prompt is marshalled through InvokeEx.
                                ControlExtension.InvokeEx(() =>
                                {
                                    // The key names Partition, MirrorPath and PhysicalDeviceType
                                    // carry the callback values to BitLockerLogic. The view
                                    // argument is null here.
                                    InvokeArgs bitLockerArgs = new InvokeArgs();
                                    bitLockerArgs["Partition"] = partition;
                                    bitLockerArgs["MirrorPath"] = mirrorPath;
                                    bitLockerArgs["PhysicalDeviceType"] = physicalDeviceType;
                                    // Uses GlobalView.CurrentCase rather than this page's Case
                                    // property.
                                    BitLockerLogic.Single.Execute(GlobalView.CurrentCase, null, bitLockerArgs);
                                });
                            });
                            typename = Language.Get("LANGKEY_TianJiaJingXiangWenJianJieMian_03123");
                        }
                        else
                        {
                            DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingZhiShaoXuanZeYiGeJingXiang_03122"), true, true);
                            isSuccess = false;
                        }
                    }
                    else if (AddDeviceType == AddDeviceType.File)
                    {
                        // Same empty-list rule as the Mirror branch. Files and folders go to Case
                        // in a single call.
                        if (FileItemsSource.Any())
                        {
                            IsOperating = true;
                            // Here typename is set before the Case call, so it is already replaced
                            // if that call throws. The catch still turns the result into false.
                            typename = Language.Get("LANGKEY_TianJiaDanYiWenJianWenJianJiaJ_03125");
                            // Files and folders keep the alias in Name itself and set no separate
                            // Alias or Path.
                            Case.AddFileFolderDevies(FileItemsSource.Select(device => new FileX()
                            {
                                Name = device.Name + (TypeExtension.IsValid(device.Alias) ? " (" + device.Alias + ")" : device.Alias),
                                Size = device.Size,
                                FullPath = device.Path,
                                Type = device.ItemType,
                                Attributes = device.Attributes,
                            }), AsynNotify);
                        }
                        else
                        {
                            DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingZhiShaoXuanZeYiGeWenJianWe_03124"), true, true);
                            isSuccess = false;
                        }
                    }
                    else if (AddDeviceType == AddDeviceType.Raid)
                    {
                        // The add commands keep at most one RAID list filled, so disks are tried
                        // first and images only when the disk list is empty.
                        if (!RaidDeviceItemsSource.Any() && !MirrorRaidDeviceItemsSource.Any())
                        {
                            DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingZhiShaoXuanZeYiZuZhenLieJi_03126"), true, true);
                            isSuccess = false;
                        }
                        else if (RaidDeviceItemsSource.Any())
                        {
                            #region 容错检验

                            // recCount counts every row, while validCount leaves out placeholders
                            // flagged IsRaidMissing. Three disks plus one placeholder give
                            // recCount 4 and validCount 3.
                            int recCount = RaidDeviceItemsSource.Count;
                            int validCount = RaidDeviceItemsSource.Count(p => !p.IsRaidMissing);
                            // The selected Code's Value is cast straight to RaidType. A null
                            // selection throws here, and the error is reported through the catch.
                            RaidType checkType = (RaidType)RaidTypeSelectedItem.Value;
                            // Data and SingleStriped need at least two rows and allow no
                            // placeholders, because validCount must equal DeviceCount. With three
                            // rows, one of them a placeholder, validCount is 2 against a
                            // DeviceCount of 3, so the check fails.
                            if (checkType == RaidType.Data)
                            {
                                if (recCount < 2)
                                {
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_JbodMoShiZhenLieSheBeiShuZhiSh_03127"), true, true);
                                    isSuccess = false;
                                }
                                else if (validCount != DeviceCount)
                                {
                                    // IsErr stays set until a later attempt passes the count
                                    // checks and clears it below.
                                    IsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_JbodMoShiZhenLieSheBeiShuBiXuY_03128"), true, true);
                                    isSuccess = false;
                                }
                                else
                                {
                                    // For these types DelaySize is forced to 1, so the Ami
                                    // power-of-two check below always passes for them.
                                    DelaySize = 1;
                                }
                            }
                            else if (checkType == RaidType.SingleStriped)
                            {
                                // Same rules as Data: at least two rows, and every counted member
                                // must be a real device.
                                if (recCount < 2)
                                {
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiShuZhiSh_03129"), true, true);
                                    isSuccess = false;
                                }
                                else if (validCount != DeviceCount)
                                {
                                    IsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiShuBiXuY_03130"), true, true);
                                    isSuccess = false;
                                }
                                else
                                {
                                    DelaySize = 1;
                                }
                            }
                            else
                            {
                                // Every other RAID type needs at least three rows and tolerates
                                // one missing member. With DeviceCount 4, a validCount of 3 gives
                                // a difference of 1 and passes, while a validCount of 2 gives 2
                                // and fails. DelaySize is left as the user entered it here.
                                if (recCount < 3)
                                {
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiShuZhiSh_03131"), true, true);
                                    isSuccess = false;
                                }
                                else if (DeviceCount - validCount > 1)
                                {
                                    IsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiZhiNengZ_03132"), true, true);
                                    isSuccess = false;
                                }
                            }

                            #endregion

                            if (isSuccess)
                            {
                                // Clears any IsErr left by an earlier failed attempt before the
                                // limit checks below decide it again.
                                IsErr = false;
                                // Cast from the selected Code, like the RAID type above. This is
                                // done only after the count checks pass.
                                DORREVEX.DF.Domain.Manufacturer manufacturer = (DORREVEX.DF.Domain.Manufacturer)ManufacturerSelectedItem.Value;
                                // Ami requires DelaySize to be a power of two (1, 2, 4, ... ).
                                // Other manufacturers skip this check and have DelaySize forced to
                                // 1 in the else branch.
                                if (manufacturer == DORREVEX.DF.Domain.Manufacturer.Ami && !Is2Pow(DelaySize))
                                {
                                    // Marks the delay field as in error. Star returns false, and
                                    // the packing is never built.
                                    LazyCheckIsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QiOuXiaoYanYanChiBiXuWeiDeNCiM_03133"), true, true);
                                    isSuccess = false;
                                }
                                else
                                {
                                    // Only non-Ami arrays are normalised to DelaySize 1 here, so
                                    // only Ami keeps a user-entered value past this point.
                                    if (manufacturer != DORREVEX.DF.Domain.Manufacturer.Ami)
                                    {
                                        DelaySize = 1;
                                    }
                                    // Cleared here so an earlier delay error disappears once the
                                    // value is valid, before the 1024 limit below can set it
                                    // again.
                                    LazyCheckIsErr = false;

                                    #region 创建映射对象

                                    // Select is deferred, so this projection, including
                                    // DeviceInfo.Update, runs each time RaidPackingSources is
                                    // enumerated and not here. Each enumeration yields new Device
                                    // objects.
                                    IEnumerable<RaidPackingSource> sources = RaidDeviceItemsSource.Select(p => new RaidPackingSource()
                                            {
                                                IsRaidMissing = p == null || p.IsRaidMissing,
                                                Device = p == null ? null : DeviceInfo.Update(p), // 重新生成Device,确保Raid再次创建时，对象不要用已经被引用的Device
                                                OffSetSec = p == null ? 0 : p.RaidOffset,
                                            }
                                        );

                                    #endregion

                                    // The packing carries DeviceCount rather than the row count.
                                    // The two match as long as the add, placeholder and delete
                                    // commands keep DeviceCount in step.
                                    RaidPacking packing = new RaidPacking()
                                    {
                                        DeviceCount = DeviceCount,
                                        Manufacturer = manufacturer,
                                        RotateMod = (DORREVEX.DF.Domain.RotateMod)RotateModSelectedItem.Value,
                                        RaidType = (RaidType)RaidTypeSelectedItem.Value,
                                        SectorSize = (DORREVEX.DF.Domain.SectorSize)SectorSizeSelectedItem.Value,
                                        RaidPackingSources = sources,
                                        DelaySize = DelaySize,
                                    };

                                    // These limits set the error flags without showing a message.
                                    // The bound controls can then show the error state while Star
                                    // returns false. DelaySize must not exceed 1024, and
                                    // DeviceCount must not exceed 128.
                                    if (DelaySize > 1024)
                                    {
                                        LazyCheckIsErr = true;
                                    }

                                    if (DeviceCount > 128)
                                    {
                                        IsErr = true;
                                    }

                                    // Checked after the packing is built. The packing is only
                                    // handed to the case when both flags are clear.
                                    if (IsErr || LazyCheckIsErr)
                                    {
                                        isSuccess = false;
                                    }
                                    else
                                    {
                                        typename = Language.Get("LANGKEY_TianJiaZhenLieJieMianSheZhi_03134");
                                        // When the case finishes, the notifier's completion runs
                                        // _AddDeviceCompleted. IsOperating is not set on this
                                        // path, so CloseingWindow does not block closing while a
                                        // RAID add runs.
                                        Case.AddRaidDevices(packing, IsAutoAnalyze, AsynNotify);
                                    }
                                }
                            }
                        }
                        else
                        {
                            #region 容错检验

                            // Counts the image rows the same way the disk branch counts disks,
                            // with placeholders excluded from validCount.
                            int validCount = MirrorRaidDeviceItemsSource.Count(p => !p.IsRaidMissing);
                            int recCount = MirrorRaidDeviceItemsSource.Count;
                            RaidType checkType = (RaidType)RaidTypeSelectedItem.Value;
                            // The count rules match the disk branch case for case, including the
                            // DelaySize reset to 1 for Data and SingleStriped.
                            if (checkType == RaidType.Data)
                            {
                                if (recCount < 2)
                                {
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_JbodMoShiZhenLieSheBeiShuZhiSh_03135"), true, true);
                                    isSuccess = false;
                                }
                                else if (validCount != DeviceCount)
                                {
                                    IsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_JbodMoShiZhenLieSheBeiShuBiXuY_03136"), true, true);
                                    isSuccess = false;
                                }
                                else
                                {
                                    DelaySize = 1;
                                }
                            }
                            else if (checkType == RaidType.SingleStriped)
                            {
                                if (recCount < 2)
                                {
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiShuZhiSh_03137"), true, true);
                                    isSuccess = false;
                                }
                                else if (validCount != DeviceCount)
                                {
                                    IsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiShuBiXuY_03138"), true, true);
                                    isSuccess = false;
                                }
                                else
                                {
                                    DelaySize = 1;
                                }
                            }
                            else
                            {
                                // At least three rows, and at most one placeholder counted against
                                // DeviceCount.
                                if (recCount < 3)
                                {
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiShuZhiSh_03139"), true, true);
                                    isSuccess = false;
                                }
                                else if (DeviceCount - validCount > 1)
                                {
                                    IsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_RaidMoShiZhenLieSheBeiZhiNengZ_03140"), true, true);
                                    isSuccess = false;
                                }
                            }

                            #endregion

                            if (isSuccess)
                            {
                                IsErr = false;
                                // The manufacturer is read only once the count checks pass.
                                DORREVEX.DF.Domain.Manufacturer manufacturer = (DORREVEX.DF.Domain.Manufacturer)ManufacturerSelectedItem.Value;
                                // Image-based arrays use the same count and Ami rules as the disk
                                // branch above.
                                if (manufacturer == DORREVEX.DF.Domain.Manufacturer.Ami && !Is2Pow(DelaySize))
                                {
                                    LazyCheckIsErr = true;
                                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QiOuXiaoYanYanChiBiXuWeiDeNCiM_03141"), true, true);
                                    isSuccess = false;
                                }
                                else
                                {
                                    // Unlike the disk branch, non-Ami manufacturers are not reset
                                    // to DelaySize 1 here. For types other than Data and
                                    // SingleStriped, the user's value is kept and only the 1024
                                    // limit below applies to it.
                                    LazyCheckIsErr = false;

                                    #region 创建映射对象

                                    // Each image member becomes a checked Mirror built from its
                                    // path. Placeholders carry a null device and offset 0.
                                    IEnumerable<RaidPackingSource> mirrorSources = MirrorRaidDeviceItemsSource.Select(p => new RaidPackingSource()
                                            {
                                                IsRaidMissing = p == null || p.IsRaidMissing,
                                                Device = p == null ? null : new Domain.Mirror() { Checked = true, Path = p.Path },
                                                OffSetSec = p == null ? 0 : p.RaidOffset,
                                            }
                                        );

                                    #endregion

                                    // Built from the same selections as the disk branch, with
                                    // image-based sources in place of devices.
                                    RaidPacking packing = new RaidPacking()
                                    {
                                        DeviceCount = DeviceCount,
                                        Manufacturer = manufacturer,
                                        RotateMod = (DORREVEX.DF.Domain.RotateMod)RotateModSelectedItem.Value,
                                        RaidType = (RaidType)RaidTypeSelectedItem.Value,
                                        SectorSize = (DORREVEX.DF.Domain.SectorSize)SectorSizeSelectedItem.Value,
                                        RaidPackingSources = mirrorSources,
                                        DelaySize = DelaySize,
                                    };

                                    // Same limits as the disk branch. Exceeding either one sets
                                    // its flag without a message.
                                    if (DelaySize > 1024)
                                    {
                                        LazyCheckIsErr = true;
                                    }

                                    if (DeviceCount > 128)
                                    {
                                        IsErr = true;
                                    }

                                    if (IsErr || LazyCheckIsErr)
                                    {
                                        isSuccess = false;
                                    }
                                    else
                                    {
                                        // typename is not replaced on this path, so the screenshot
                                        // log records the default page name.
                                        Case.AddRaidDevices(packing, IsAutoAnalyze, AsynNotify);
                                    }
                                }
                            }
                        }
                    }

                    #endregion


                    // The screenshot log is written only when the chosen add was accepted.
                    // typename names the tab that was used.
                    if (isSuccess)
                    {
                        // Window.GetWindow finds the window hosting View, and that window is what
                        // the screenshot log captures.
                        WindowShotHelper.RecordShotLog(System.Windows.Window.GetWindow(View), typename, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported through Error and turns the result into false instead
                // of propagating.
                DorrevexPageEventArgs args = new DorrevexPageEventArgs() { View = View, Error = ex };
                // Unlike Stop and Exit, Star does not call LogHelper here. The exception leaves
                // only through Error.
                Error(args);
                isSuccess = false;
            }
            // True means an add was dispatched, or no branch matched. False means a check failed,
            // BitLocker blocked the add, or an exception was caught.
            return isSuccess;
        }

        #endregion

        /// <summary>
        /// 停止
        /// </summary>
        /// <returns></returns>
        #region
        public bool Stop()
        {
            try
            {
                // Reuses LoadingContent, which RefershLocalDevice also sets, while
                // IsShowStopLoading drives a separate indicator.
                LoadingContent = Language.Get("LANGKEY_ZhengZaiNuLiTingZhiQingShaoDen_03142");
                IsShowStopLoading = true;
                // Stop runs on a pool thread so the UI can show the stopping indicator while the
                // case winds down.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    // Passes the notifier created by the most recent Star, which is the operation
                    // Case is asked to stop.
                    Case.Stop(AsynNotify);
                    IsShowStopLoading = false;
                });
                // Returns as soon as the work is queued. The result of Case.Stop is not awaited,
                // and exceptions thrown inside the queued work are outside this try.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(Language.Get("LANGKEY_TianJiaSheBeiTingZhiShiBai_03143"), ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs() { View = View, Error = ex };
                Error(args);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        #region
        public bool Exit()
        {
            try
            {
                // No Error is set, so a handler can tell a plain cancel from a failed exit.
                DorrevexPageEventArgs args = new DorrevexPageEventArgs() { View = this.View };
                args.BehaviorType = AddDeviceBehavior.Cancel;
                // Exit reports Cancel through the same completion path the page uses for a
                // finished add.
                Completed(args);
                return true;
            }
            catch (Exception ex)
            {
                // Logged with an empty message, and then reported through Error like the other
                // failures.
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs() { View = this.View, Error = ex };
                Error(args);
                return false;
            }
        }
        #endregion

        #endregion

        #region 私有方法

        #region
        /// <summary>
        /// 异步结果通知
        /// </summary>
        public DefaultAsynNotify AsynNotify
        {
            // Replaced on every Star. Stop hands the current instance to Case.Stop.
            get
            {
                return _AsynNotify;
            }
            set
            {
                this._AsynNotify = value;
                OnPropertyChanged("AsynNotify");
            }
        }

        private void _AddDeviceCompleted()
        {
            // View is set separately, after the args object is created.
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.View = View;
            // behavior keeps whatever value was set last. _DoNextCommand sets it to Next before
            // adding, and Star does not change it.
            args.BehaviorType = behavior;
            // Reset for every completion, including Mirror, File and RAID adds that never disabled
            // the button.
            AddButtonIsEnabled = true;
            // Clearing IsOperating here lets the page close again after the case finishes.
            IsOperating = false;
            // Raised last, after the button and IsOperating are reset, so handlers see the page
            // idle again.
            Completed(args);
        }

        /// <summary>
        /// Shared by Star's Local branch and _DoNextCommand. Each caller disables the add button
        /// after this returns.
        /// </summary>
        private void _DoAddDevice()
        {
            IsOperating = true;
            // DeviceInfo.Update builds the device list from the current tree, including its check
            // state.
            Case.AddPhysicalDevicesDevices(DeviceInfo.Update(ItemsSource), AsynNotify);
        }


        #endregion

        #region 下一步操作

        /// <summary>
        /// 下一步命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand NextCommand
        {
            get
            {
                return _NextCommand;
            }
            set { _NextCommand = value; }
        }

        /// <summary>
        /// Virtual, so derived pages can change what Next does. Unlike Star, it skips the BitLocker
        /// flag and the checked-device test, and it does not create a new AsynNotify, so it uses
        /// whatever notifier the last Star left.
        /// </summary>
        protected virtual void _DoNextCommand()
        {
            DorrevexPageEventArgs arg = new DorrevexPageEventArgs();
            arg.View = View;
            try
            {
                if (AddDeviceType == AddDeviceType.Local)
                {
                    // _AddDeviceCompleted copies behavior into the completion args, so it has to
                    // be set before the add starts.
                    behavior = AddDeviceBehavior.Next;
                    _DoAddDevice();
                    AddButtonIsEnabled = false;
                }
                else if (AddDeviceType == AddDeviceType.Mirror)
                {
                    // Next is implemented only for physical disks. The other tabs just show a
                    // message.
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_ShangWeiShiXianQingXuanZeBenDi_03144"), true, true);
                }
                else if (AddDeviceType == AddDeviceType.File)
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_ShangWeiShiXianQingXuanZeBenDi_03146"), true, true);
                }
                else if (AddDeviceType == AddDeviceType.Raid)
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_ShangWeiShiXianQingXuanZeBenDi_03147"), true, true);
                }
            }
            catch (Exception ex)
            {
                // The error is reported but not logged. If _DoAddDevice threw, AddButtonIsEnabled
                // was not changed.
                arg.Error = ex;
                Error(arg);
            }

        }
        #endregion

        #region 取消操作

        /// <summary>
        /// 取消命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand CancelCommand
        {
            get
            {
                return _CancelCommand;
            }
            set { _CancelCommand = value; }
        }

        /// <summary>
        /// Cancel neither checks IsOperating nor stops the case. It only raises Completed with
        /// Cancel, as Exit does, but without a try/catch.
        /// </summary>
        private void _DoCancelCommand()
        {
            DorrevexPageEventArgs arg = new DorrevexPageEventArgs
            {
                BehaviorType = AddDeviceBehavior.Cancel,
                View = (UIElement)View,
            };
            Completed(arg);
        }
        #endregion

        #region 扇区扫描

        /// <summary>
        /// 扇区扫描
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SectorScanLossCommand
        {
            get
            {
                return _SectorScanLossCommand;
            }
            set { _SectorScanLossCommand = value; }
        }

        private void _DoSectorScanLossCommand()
        {
            // The key name AddDeviceViewModel is what the logic reads to reach this instance.
            InvokeArgs invokeArgs = new InvokeArgs();
            invokeArgs["AddDeviceViewModel"] = this;
            // Runs against this page's Case and View, unlike the BitLocker logic, which uses
            // GlobalView.CurrentCase.
            AddDeviceLocalRefreshLogic.Single.Execute(Case, View, invokeArgs);
        }
        #endregion

        #region 编辑BitLocker密码
        /// <summary>
        /// 编辑BitLocker密码
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<DeviceInfo> EditBitLockerCommand
        {
            get
            {
                return _EditBitLockerCommand;
            }
            set { _EditBitLockerCommand = value; }
        }

        /// <summary>
        /// Bound to the per-device BitLocker edit. Its result is the flag that lets Star proceed or
        /// stop.
        /// </summary>
        private void OnEditBitLockerCommand(DeviceInfo deviceInfo)
        {
            InvokeArgs invokeArgs = new InvokeArgs();
            invokeArgs["deviceInfo"] = deviceInfo;
            // Runs the key prompt first, then rescans the whole tree, so the flag reflects every
            // device and not only the edited one.
            BitLockerLogic.Single.Execute(GlobalView.CurrentCase, null, invokeArgs);

            // Checked != false also keeps partially checked (null) parents, so their checked
            // children are still examined.
            var source = ItemsSource.Where(p => { return p.Checked != false; });
            bool isCheckBitlocker = false;
            // Every top-level node is visited even after one of them sets the flag. The final
            // value is the same either way.
            source.ForEach(d => IsCheckedBitlocker(d, ref isCheckBitlocker));
            // Star tests this flag first and refuses every add type while it is true.
            IsCheckedBitlockerDevice = isCheckBitlocker;
        }


        /// <summary>
        /// Public, so other code can run the same scan. Recurses through Items and updates the
        /// caller's flag by reference.
        /// </summary>
        public void IsCheckedBitlocker(DeviceInfo device, ref bool isCheckBitLocker)
        {
            // Any node with a non-null Items list is treated as a container, and only leaves are
            // examined. The flag is only ever set to true, so the caller must start it at false.
            if (device.Items != null)
            {
                foreach (DeviceInfo deviceChild in device.Items)
                {
                    IsCheckedBitlocker(deviceChild, ref isCheckBitLocker);
                }
                return;
            }

            // Declared without a value. TryParse always assigns it, so it holds a value on both
            // success and failure.
            Domain.FileSystemType fileSystemType;
            // If DeviceType does not parse, TryParse leaves the default enum value, and the node
            // counts as BitLocker only if that default is BitLocker.
            System.Enum.TryParse(device.DeviceType, true, out fileSystemType);

            if (fileSystemType == FileSystemType.BitLocker)
            {
                // Copied into a local bool? so the test below can compare against true explicitly.
                bool? chrCheckBitLocker = device.Checked;
                // Checked is nullable. Only an explicit true counts, together with a key that has
                // not been verified.
                if (chrCheckBitLocker == true && !device.IsVerifyBitLocker)
                {
                    isCheckBitLocker = true;
                }
            }
        }
        #endregion

        #region 添加物理设备MirrorTabItem相关

        /// <summary>
        /// 物理镜像视图加载命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<IList> GridViewMirrorLoadCommand
        {
            get
            {
                return _GridViewMirrorLoadCommand;
            }
            set { _GridViewMirrorLoadCommand = value; }
        }

        /// <summary>
        /// Stores the grid's own selection list by reference, not a copy, so later selection
        /// changes are seen by the delete and move commands.
        /// </summary>
        private void _DoGridViewMirrorLoadCommand(IList list)
        {
            MirrorSelectedItems = list;

        }

        /// <summary>
        /// 添加镜像文件命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddMirrorCommand
        {
            get
            {
                return _AddMirrorCommand;
            }
            set { _AddMirrorCommand = value; }
        }

        /// <summary>
        /// Each chosen path becomes a file row. The filter text comes from a Language key.
        /// </summary>
        private void _DoAddMirrorCommand()
        {
            IEnumerable<string> paths = null;
            if (ResourceBrowser.OpenFileDialog(ref paths, Language.Get("LANGKEY_SuoYouWenJianDDJingXiangddEJin_03148")))
            {
                foreach (var item in paths)
                {
                    // Size and creation time are read from disk at the moment the file is picked.
                    FileInfo fi = new FileInfo(item);
                    AddDeviceInfo device = new AddDeviceInfo();
                    device.Path = fi.FullName;
                    // Alias and Attributes are left unset on image rows, and Star passes them
                    // through as they are.
                    device.ItemType = FileItemType.File;
                    device.Icon = System.SystemConfigHelper.Config["FileIcon"];
                    // FileInfo.CreationTime is in local time, and it is stored already formatted
                    // as text.
                    device.CreateTime = fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss");
                    device.Size = fi.Length;
                    // Size keeps the exact byte count that Star hands on, while SizeDisplay is
                    // only the formatted text shown in the grid.
                    device.SizeDisplay = Helper.File.GetFileSize(fi.Length, "F2");
                    // Duplicates are filtered with AddDeviceInfoEqualityComparer, so picking the
                    // same image twice adds one row.
                    if (!MirrorItemsSource.Contains(device, AddDeviceInfoEqualityComparer.Single))
                    {
                        MirrorItemsSource.Add(device);
                    }
                }
            }
        }

        /// <summary>
        /// 删除物理镜像命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DeleteMirrorCommand
        {
            get
            {
                return _DeleteMirrorCommand;
            }
            set { _DeleteMirrorCommand = value; }
        }

        private void _DoDeleteMirrorCommand()
        {
            List<AddDeviceInfo> selectedRows = new List<AddDeviceInfo>();
            // The selection is copied first because removing rows changes the bound selection list
            // while it is being enumerated.
            foreach (var item in MirrorSelectedItems)
            {
                // The cast assumes every selected item is an AddDeviceInfo, which holds while this
                // grid is bound to MirrorItemsSource.
                var member = (AddDeviceInfo)item;
                selectedRows.Add(member);
            }

            foreach (AddDeviceInfo member in selectedRows)
            {
                // Remove uses the collection's default equality, not
                // AddDeviceInfoEqualityComparer.
                MirrorItemsSource.Remove(member);
            }
        }

        /// <summary>
        /// 物理镜像上移命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand UpMirrorCommand
        {
            get
            {
                return _UpMirrorCommand;
            }
            set { _UpMirrorCommand = value; }
        }

        private void _DoUpMirrorCommand()
        {
            // Row order in MirrorItemsSource is the order Star sends to Case, so moving rows
            // changes the order of the added images.
            GridViewItemsSourceMoveHelper.MoveUp<AddDeviceInfo>(MirrorItemsSource, MirrorSelectedItems);
        }

        /// <summary>
        /// 物理镜像下移
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DownMirrorCommand
        {
            get
            {
                return _DownMirrorCommand;
            }
            set { _DownMirrorCommand = value; }
        }

        private void _DoDownMirrorCommand()
        {
            // Moves the selected image rows down one place.
            GridViewItemsSourceMoveHelper.MoveDown<AddDeviceInfo>(MirrorItemsSource, MirrorSelectedItems);
        }

        /// <summary>
        /// 物理镜像至顶
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand FirstMirrorCommand
        {
            get
            {
                return _FirstMirrorCommand;
            }
            set { _FirstMirrorCommand = value; }
        }

        private void _DoFirstMirrorCommand()
        {
            // Moves the selected image rows to the top.
            GridViewItemsSourceMoveHelper.MoveTop<AddDeviceInfo>(MirrorItemsSource, MirrorSelectedItems);
        }

        /// <summary>
        /// 物理镜像至底
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand LastMirrorCommand
        {
            get
            {
                return _LastMirrorCommand;
            }
            set { _LastMirrorCommand = value; }
        }

        private void _DoLastMirrorCommand()
        {
            // Moves the selected image rows to the bottom.
            GridViewItemsSourceMoveHelper.MoveBottom<AddDeviceInfo>(MirrorItemsSource, MirrorSelectedItems);
        }
        #endregion
        #region 添加分区镜像文件FileTabItem相关

        /// <summary>
        /// 分区镜像视图加载命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<IList> GridViewFileLoadCommand
        {
            get
            {
                return _GridViewFileLoadCommand;
            }
            set { _GridViewFileLoadCommand = value; }
        }

        private void _DoGridViewFileLoadCommand(IList list)
        {
            // Stores the file grid's selection list by reference for the delete and move commands.
            FileSelectedItems = list;
        }

        /// <summary>
        /// 添加分区镜像文件命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddFileCommand
        {
            get
            {
                return _AddFileCommand;
            }
            set { _AddFileCommand = value; }
        }

        private void _DoAddFileCommand()
        {
            IEnumerable<string> paths = null;
            // Passing null gives the file dialog no filter, so any file can be chosen.
            if (ResourceBrowser.OpenFileDialog(ref paths, null))
            {
                foreach (var item in paths)
                {
                    FileInfo fi = new FileInfo(item);
                    AddDeviceInfo device = new AddDeviceInfo();
                    device.Path = fi.FullName;
                    // Alias starts empty, and Star appends the alias to Name when it builds each
                    // FileX.
                    device.Alias = string.Empty;
                    device.Icon = System.SystemConfigHelper.Config["FileIcon"];
                    device.CreateTime = fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss");
                    device.Size = fi.Length;
                    device.SizeDisplay = Helper.File.GetFileSize(fi.Length, "F2");
                    device.ItemType = FileItemType.File;
                    // Attributes are kept so Star can pass them on with each FileX.
                    device.Attributes = fi.Attributes;
                    if (!FileItemsSource.Contains(device, AddDeviceInfoEqualityComparer.Single))
                    {
                        FileItemsSource.Add(device);
                    }
                }
            }
        }

        /// <summary>
        /// 添加分区镜像文件夹命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddFloderCommand
        {
            get
            {
                return _AddFloderCommand;
            }
            set { _AddFloderCommand = value; }
        }

        private void _DoAddFloderCommand()
        {
            string fileName = string.Empty;
            // The directory dialog returns one path through fileName, so each use adds at most one
            // folder.
            if (ResourceBrowser.OpenDirectoryDialog(ref fileName))
            {
                // A folder row has no size. Only the path, type, time and attributes are filled
                // in.
                DirectoryInfo fi = new DirectoryInfo(fileName);
                AddDeviceInfo device = new AddDeviceInfo();
                device.Icon = System.SystemConfigHelper.Config["FolderIcon"];
                device.Path = fi.FullName;
                device.Alias = string.Empty;
                device.ItemType = FileItemType.Folder;
                device.CreateTime = fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss");
                device.Attributes = fi.Attributes;
                // Folders and files share this list and the same duplicate test.
                if (!FileItemsSource.Contains(device, AddDeviceInfoEqualityComparer.Single))
                {
                    FileItemsSource.Add(device);
                }
            }
        }

        /// <summary>
        /// 删除分区镜像文件或者文件夹命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DeleteFileCommand
        {
            get
            {
                return _DeleteFileCommand;
            }
            set { _DeleteFileCommand = value; }
        }

        private void _DoDeleteFileCommand()
        {
            List<AddDeviceInfo> selectedRows = new List<AddDeviceInfo>();
            foreach (var item in FileSelectedItems)
            {
                // The cast assumes the file grid holds only AddDeviceInfo rows.
                var member = (AddDeviceInfo)item;
                selectedRows.Add(member);
            }

            foreach (AddDeviceInfo member in selectedRows)
            {
                // Removed rows come from the copied list, not from the live selection.
                FileItemsSource.Remove(member);
            }
        }

        /// <summary>
        /// 分区镜像文件或者文件夹上移命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand UpFileCommand
        {
            get
            {
                return _UpFileCommand;
            }
            set { _UpFileCommand = value; }
        }

        private void _DoUpFileCommand()
        {
            // Reorders file and folder rows. Star hands them to Case in this order.
            GridViewItemsSourceMoveHelper.MoveUp<AddDeviceInfo>(FileItemsSource, FileSelectedItems);
        }

        /// <summary>
        /// 分区镜像文件或者文件夹下移命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DownFileCommand
        {
            get
            {
                return _DownFileCommand;
            }
            set { _DownFileCommand = value; }
        }

        private void _DoDownFileCommand()
        {
            // Moves the selected file rows down one place.
            GridViewItemsSourceMoveHelper.MoveDown<AddDeviceInfo>(FileItemsSource, FileSelectedItems);
        }

        /// <summary>
        /// 分区镜像文件或者文件夹置顶命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand FirstFileCommand
        {
            get
            {
                return _FirstFileCommand;
            }
            set { _FirstFileCommand = value; }
        }

        private void _DoFirstFileCommand()
        {
            // Moves the selected file rows to the top.
            GridViewItemsSourceMoveHelper.MoveTop<AddDeviceInfo>(FileItemsSource, FileSelectedItems);
        }

        /// <summary>
        /// 分区镜像文件或者文件夹置底命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand LastFileCommand
        {
            get
            {
                return _LastFileCommand;
            }
            set { _LastFileCommand = value; }
        }

        private void _DoLastFileCommand()
        {
            // Moves the selected file rows to the bottom.
            GridViewItemsSourceMoveHelper.MoveBottom<AddDeviceInfo>(FileItemsSource, FileSelectedItems);
        }

        #endregion

        #region 添加Raid组合镜像RaidTabItem相关

        /// <summary>
        /// Raid组合视图加载命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<IList> GridViewRaidLoadCommand
        {
            get
            {
                return _GridViewRaidLoadCommand;
            }
            set { _GridViewRaidLoadCommand = value; }
        }

        private void _DoGridViewRaidLoadCommand(IList list)
        {
            // Keeps the disk RAID grid's selection list by reference.
            RaidDeviceSelectedItems = list;

        }

        /// <summary>
        /// 镜像Raid组合视图加载命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<IList> GridViewMirrorRaidLoadCommand
        {
            get
            {
                return _GridViewMirrorRaidLoadCommand;
            }
            set { _GridViewMirrorRaidLoadCommand = value; }
        }

        private void _DoGridViewMirrorRaidLoadCommand(IList list)
        {
            // Keeps the image RAID grid's selection list by reference, so delete and move can act
            // on image rows.
            MirrorRaidDeviceSelectedItems = list;
        }

        /// <summary>
        /// 在Raid组合列表添加Raid成员命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddRaidSourceCommand
        {
            get
            {
                return _AddRaidSourceCommand;
            }
            set { _AddRaidSourceCommand = value; }
        }

        /// <summary>
        /// Opens the device selector and merges the checked devices into the disk-based member
        /// list, then makes disks the active RAID source.
        /// </summary>
        private void _DoAddRaidSourceCommand()
        {
            InvokeArgs invokeArgs = new InvokeArgs();
            // The logic reports back through the keys IsOk and DevieInfoSource read below, so the
            // key spellings must match exactly.
            DeviceSelecterLogic.Single.Execute(Case, View, invokeArgs);
            // The selector reports through InvokeArgs. When the dialog is not confirmed, nothing
            // changes.
            if (!(bool)invokeArgs["IsOk"])
            {
                return;
            }

            // The as cast yields null for a missing entry or one of another type, and both end the
            // command below.
            IEnumerable<DeviceInfo> source = invokeArgs["DevieInfoSource"] as IEnumerable<DeviceInfo>;
            if (source == null)
            {
                return;
            }
            // Only fully checked devices are taken. Partially checked (null) entries are skipped.
            source = source.Where(d => d.Checked == true);

            foreach (DeviceInfo device in source)
            {
                // Members are de-duplicated by ID, so re-selecting a disk already in the array
                // adds nothing.
                if (RaidDeviceItemsSource.Any(p => p.ID == device.ID))
                {
                    continue;
                }
                else
                {
                    // The selected DeviceInfo objects are stored as they are. Star later builds
                    // fresh Device objects from them through DeviceInfo.Update.
                    RaidDeviceItemsSource.Add(device);
                }
            }

            // The limit test runs after the loop. When it triggers, the return skips clearing the
            // image list and updating DeviceCount and visibility.
            if (RaidDeviceItemsSource.Count + 1 > 128)
            {
                // With 127 rows, 127 + 1 is 128 and passes. With 128 rows it fails, but the rows
                // added by the loop above stay in the list.
                DorrevexMessageBox.ShowInfo(_DeviceErrTip, true, true);
                return;
            }
            // Disk and image members are exclusive: choosing disks empties the image list and
            // switches the visible grid.
            MirrorRaidDeviceItemsSource.Clear();
            // DeviceCount is reset to the number of rows, placeholders included.
            DeviceCount = RaidDeviceItemsSource.Count;
            // Hides the image grid and shows the disk grid. _DoAddNullRaidSourceCommand uses
            // VisibilityMirror to choose which list gets a placeholder.
            VisibilityMirror = Visibility.Collapsed;
            VisibilityDisk = Visibility.Visible;
        }

        /// <summary>
        /// 在镜像Raid组合列表添加Raid成员命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddMirrorRaidSourceCommand
        {
            get
            {
                return _AddMirrorRaidSourceCommand;
            }
            set { _AddMirrorRaidSourceCommand = value; }
        }

        /// <summary>
        /// Adds image files as RAID members, then makes images the active RAID source.
        /// </summary>
        private void _DoAddMirrorRaidSourceCommand()
        {
            IEnumerable<string> paths = null;
            // The filter text comes from a Language key, as in the Mirror tab.
            if (ResourceBrowser.OpenFileDialog(ref paths, Language.Get("LANGKEY_QuanBuJingXiangddimgimcvimDDJi_03149")))
            {
                foreach (var item in paths)
                {
                    FileInfo fi = new FileInfo(item);
                    AddDeviceInfo device = new AddDeviceInfo();
                    device.Path = fi.FullName;
                    // Sector count assumes 512-byte sectors and drops any remainder. A
                    // 1,048,576-byte image gives 2048 sectors, and a 1,000-byte image gives 1.
                    // This value does not follow SectorSizeSelectedItem.
                    device.TotalSection = (ulong)fi.Length / 512;  // 计算总扇形
                    device.ItemType = FileItemType.File;
                    device.Icon = System.SystemConfigHelper.Config["FileIcon"];
                    device.CreateTime = fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss");
                    device.Size = fi.Length;
                    device.SizeDisplay = Helper.File.GetFileSize(fi.Length, "F2");
                    // Duplicates are dropped with the same comparer the Mirror and File tabs use.
                    if (!MirrorRaidDeviceItemsSource.Contains(device, AddDeviceInfoEqualityComparer.Single))
                    {
                        MirrorRaidDeviceItemsSource.Add(device);
                    }
                }
                // Same limit as the disk list, measured after the new images are added.
                if (MirrorRaidDeviceItemsSource.Count + 1 > 128)
                {
                    DorrevexMessageBox.ShowInfo(_DeviceErrTip, true, true);
                    return;
                }
                // Choosing images empties the disk member list, keeping the two sources exclusive.
                RaidDeviceItemsSource.Clear();
                // DeviceCount is reset to the number of image rows, placeholders included.
                DeviceCount = MirrorRaidDeviceItemsSource.Count;
                VisibilityDisk = Visibility.Collapsed;
                // Shows the image grid, so later placeholders go into MirrorRaidDeviceItemsSource.
                VisibilityMirror = Visibility.Visible;
            }
            
        }

        /// <summary>
        /// 删除Raid列表镜像删除Raid成员命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DeleteRaidSourceCommand
        {
            get
            {
                return _DeleteRaidSourceCommand;
            }
            set { _DeleteRaidSourceCommand = value; }
        }

        /// <summary>
        /// Removes the selected rows from both member grids in one pass and lowers DeviceCount once
        /// for each row processed.
        /// </summary>
        private void _DoDeleteRaidSourceCommand()
        {

            List<DeviceInfo> _reDeviceInfo = new List<DeviceInfo>();
            // RaidDeviceSelectedItems must already be set by the grid load command, because a null
            // list cannot be enumerated.
            foreach (var item in RaidDeviceSelectedItems)
            {
                var member = (DeviceInfo)item;
                _reDeviceInfo.Add(member);
            }
            foreach (DeviceInfo member in _reDeviceInfo)
            {

                RaidDeviceItemsSource.Remove(member);
                // DeviceCount drops by one for each removed row, keeping it equal to the row count
                // that the Star checks compare against.
                int at = DeviceCount;
                // With DeviceCount 5 and two rows removed, DeviceCount ends at 3.
                DeviceCount = at - 1;
            }

            List<AddDeviceInfo> _rmDeviceInfo = new List<AddDeviceInfo>();
            foreach (var item in MirrorRaidDeviceSelectedItems)
            {
                // The cast assumes the image grid holds only AddDeviceInfo rows.
                var member = (AddDeviceInfo)item;
                _rmDeviceInfo.Add(member);
            }
            foreach (AddDeviceInfo member in _rmDeviceInfo)
            {
                MirrorRaidDeviceItemsSource.Remove(member);
                int at = DeviceCount;
                // The same per-row decrement is applied to image rows.
                DeviceCount = at - 1;
            }

        }

        /// <summary>
        /// Raid列表上移命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand UpRaidSourceCommand
        {
            get
            {
                return _UpRaidSourceCommand;
            }
            set { _UpRaidSourceCommand = value; }
        }

        private void _DoUpRaidSourceCommand()
        {
            // Both selections are checked because either grid may be the one in use. Only the
            // populated list moves.
            if (RaidDeviceSelectedItems.Count > 0)
            {
                // Row order is the member order Star places into RaidPackingSources.
                GridViewItemsSourceMoveHelper.MoveUp<DeviceInfo>(RaidDeviceItemsSource, RaidDeviceSelectedItems);
            }
            if (MirrorRaidDeviceSelectedItems.Count > 0)
            {
                GridViewItemsSourceMoveHelper.MoveUp<AddDeviceInfo>(MirrorRaidDeviceItemsSource, MirrorRaidDeviceSelectedItems);
            }
        }

        /// <summary>
        /// Raid列表下移命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DownRaidSourceCommand
        {
            get
            {
                return _DownRaidSourceCommand;
            }
            set { _DownRaidSourceCommand = value; }
        }

        private void _DoDownRaidSourceCommand()
        {
            if (RaidDeviceSelectedItems.Count > 0)
            {
                // Moves the selected member rows down one place in whichever list they are in.
                GridViewItemsSourceMoveHelper.MoveDown<DeviceInfo>(RaidDeviceItemsSource, RaidDeviceSelectedItems);
            }
            if (MirrorRaidDeviceSelectedItems.Count > 0)
            {
                GridViewItemsSourceMoveHelper.MoveDown<AddDeviceInfo>(MirrorRaidDeviceItemsSource, MirrorRaidDeviceSelectedItems);
            }
        }

        /// <summary>
        /// Raid列表至顶命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand FirstRaidSourceCommand
        {
            get
            {
                return _FirstRaidSourceCommand;
            }
            set { _FirstRaidSourceCommand = value; }
        }

        private void _DoFirstRaidSourceCommand()
        {
            if (RaidDeviceSelectedItems.Count > 0)
            {
                // Moves the selected member rows to the top.
                GridViewItemsSourceMoveHelper.MoveTop<DeviceInfo>(RaidDeviceItemsSource, RaidDeviceSelectedItems);
            }
            if (MirrorRaidDeviceSelectedItems.Count > 0)
            {
                GridViewItemsSourceMoveHelper.MoveTop<AddDeviceInfo>(MirrorRaidDeviceItemsSource, MirrorRaidDeviceSelectedItems);
            }
        }

        /// <summary>
        /// Raid列表至底命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand LastRaidSourceCommand
        {
            get
            {
                return _LastRaidSourceCommand;
            }
            set { _LastRaidSourceCommand = value; }
        }

        private void _DoLastRaidSourceCommand()
        {
            if (RaidDeviceSelectedItems.Count > 0)
            {
                // Moves the selected member rows to the bottom.
                GridViewItemsSourceMoveHelper.MoveBottom<DeviceInfo>(RaidDeviceItemsSource, RaidDeviceSelectedItems);
            }
            if (MirrorRaidDeviceSelectedItems.Count > 0)
            {
                GridViewItemsSourceMoveHelper.MoveBottom<AddDeviceInfo>(MirrorRaidDeviceItemsSource, MirrorRaidDeviceSelectedItems);
            }
        }

        #region 底部设置项

        #region StripedRaid磁盘Raid类型

        /// <summary>
        /// 制造商
        /// </summary>
        public IList<Code> ManufacturerData
        {
            // Option list for the manufacturer choice. The setter raises no notification, so a
            // later assignment is not seen by a bound view.
            get
            {
                return _ManufacturerData;
            }
            set
            {
                this._ManufacturerData = value;
            }
        }

        /// <summary>
        /// 制造商选项
        /// </summary>
        public Code ManufacturerSelectedItem
        {
            // Its Value is cast to the Manufacturer enum in Star and in _DoAutoAnalyzeCommand, so
            // every option's Value must be of that type.
            get
            {
                return _ManufacturerSelectedItem;
            }
            set
            {
                _ManufacturerSelectedItem = value;
                OnPropertyChanged("ManufacturerSelectedItem");
            }
        }

        /// <summary>
        /// 旋转模式
        /// </summary>
        public IList<Code> RotateModData
        {
            // Option list for rotation. It has the same no-notification setter as the other option
            // lists.
            get
            {
                return _RotateModData;
            }
            set
            {
                this._RotateModData = value;
            }
        }

        /// <summary>
        /// 旋转模式选项
        /// </summary>
        public Code RotateModSelectedItem
        {
            // Its Value is cast to RotateMod when Star builds the packing.
            get
            {
                return _RotateModSelectedItem;
            }
            set
            {
                _RotateModSelectedItem = value;
                OnPropertyChanged("RotateModSelectedItem");
            }
        }

        /// <summary>
        /// Raid类型
        /// </summary>
        public IList<Code> RaidTypeData
        {
            // Option list for RAID types, without change notification.
            get
            {
                return _RaidTypeData;
            }
            set
            {
                this._RaidTypeData = value;
            }
        }

        /// <summary>
        /// Raid类型选项
        /// </summary>
        public Code RaidTypeSelectedItem
        {
            // Drives both the count rules in Star and which settings _DoAutoAnalyzeCommand
            // enables.
            get
            {
                return _RaidTypeSelectedItem;
            }
            set
            {
                _RaidTypeSelectedItem = value;
                OnPropertyChanged("RaidTypeSelectedItem");
            }
        }

        /// <summary>
        /// 扇区大小
        /// </summary>
        public IList<Code> SectorSizeData
        {
            // Option list for sector sizes, without change notification.
            get
            {
                return _SectorSizeData;
            }
            set
            {
                this._SectorSizeData = value;
            }
        }

        /// <summary>
        /// 扇区大小选择项
        /// </summary>
        public Code SectorSizeSelectedItem
        {
            // Its Value is cast to SectorSize for the packing. The image sector counts are still
            // computed with 512 bytes.
            get
            {
                return _SectorSizeSelectedItem;
            }
            set
            {
                _SectorSizeSelectedItem = value;
                OnPropertyChanged("SectorSizeSelectedItem");
            }
        }

        /// <summary>
        /// 设备数量
        /// </summary>
        public int DeviceCount
        {
            // The add, placeholder and delete commands keep this equal to the number of RAID
            // member rows. Star compares it with validCount, checks it against 128 and sends it in
            // the packing.
            get
            {
                return _DeviceCount;
            }
            set
            {
                _DeviceCount = value;
                OnPropertyChanged("DeviceCount");
            }
        }

        /// <summary>
        /// 延迟大小
        /// </summary>
        public int DelaySize
        {
            // Star overwrites it with 1 for Data and SingleStriped, and for non-Ami disk arrays,
            // and the 1 stays for later attempts.
            get
            {
                return _DelaySize;
            }
            set
            {
                _DelaySize = value;
                OnPropertyChanged("DelaySize");
            }
        }

        /// <summary>
        /// Backing field for VisibilityDisk.
        /// </summary>
        private Visibility _VisibilityDisk;

        /// <summary>
        /// Backing field for VisibilityMirror.
        /// </summary>
        private Visibility _VisibilityMirror;

        /// <summary>
        /// Set together with VisibilityMirror whenever a RAID source is chosen, so exactly one
        /// member grid is visible after an add.
        /// </summary>
        public Visibility VisibilityDisk
        {
            get
            {
                return _VisibilityDisk;
            }
            set
            {
                _VisibilityDisk = value;
                OnPropertyChanged("VisibilityDisk");
            }
        }

        /// <summary>
        /// Tested by _DoAddNullRaidSourceCommand. Visible sends placeholders to the image list, and
        /// any other value sends them to the disk list.
        /// </summary>
        public Visibility VisibilityMirror
        {
            get
            {
                return _VisibilityMirror;
            }
            set
            {
                _VisibilityMirror = value;
                OnPropertyChanged("VisibilityMirror");
            }
        }

        /// <summary>
        /// 是否轮转模式
        /// </summary>
        public bool RotateMod
        {
            // Enable flag for the rotation setting, separate from RotateModSelectedItem. Inside
            // this class the name RotateMod means this property, so the enum is written with its
            // full namespace.
            get
            {
                return _RotateMod;
            }
            set
            {
                _RotateMod = value;
                OnPropertyChanged("RotateMod");
            }
        }

        /// <summary>
        /// 是否制造商
        /// </summary>
        public bool Manufacturer
        {
            // Inside this class the simple name Manufacturer resolves to this bool property, which
            // is why the enum is always written as DORREVEX.DF.Domain.Manufacturer.
            get
            {
                return _Manufacturer;
            }
            set
            {
                _Manufacturer = value;
               OnPropertyChanged("Manufacturer");
            }
        }

        /// <summary>
        /// 是否扇区大小
        /// </summary>
        public bool SectorSize
        {
            // Enable flag written by _DoAutoAnalyzeCommand. It shadows the SectorSize enum name in
            // the same way Manufacturer does.
            get
            {
                return _SectorSize;
            }
            set
            {
                _SectorSize = value;
                 OnPropertyChanged("SectorSize");
            }
        }

        /// <summary>
        /// 是否延迟
        /// </summary>
        public bool LazyCheck
        {
            // _DoAutoAnalyzeCommand sets it to true only for Ami, and only for types other than
            // Data and SingleStriped.
            get
            {
                return _LazyCheck;
            }
            set
            {
                _LazyCheck = value;
                OnPropertyChanged("LazyCheck");
            }
        }

        /// <summary>
        /// 延迟校验是否出错
        /// </summary>
        public bool LazyCheckIsErr
        {
            // Set by Star when the Ami power-of-two rule fails or DelaySize exceeds 1024. It is
            // cleared by the next attempt that passes the Ami check.
            get
            {
                return _LazyCheckIsErr;
            }
            set
            {
                _LazyCheckIsErr = value;
                OnPropertyChanged("LazyCheckIsErr");
            }
        }

        /// <summary>
        /// 是否出错
        /// </summary>
        public bool IsErr
        {
            // Set by Star for count failures and for DeviceCount above 128. It is cleared after
            // the count checks pass, and any true value makes Star return false.
            get
            {
                return _IsErr;
            }
            set
            {
                _IsErr = value;
                OnPropertyChanged("IsErr");
            }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool BlockCanUse
        {
            get
            {
                return _BlockCanUse;
            }
            set
            {
                _BlockCanUse = value;
                OnPropertyChanged("BlockCanUse");
            }
        }



        #endregion

        #region 碎片命令
        /// <summary>
        /// 添加碎片命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddNullRaidSourceCommand
        {
            get { return _AddNullRaidSourceCommand; }
            set { _AddNullRaidSourceCommand = value; }
        }
        #endregion

        #region 添加碎块
        private void _DoAddNullRaidSourceCommand()
        {
            // The placeholder goes into whichever member list is visible. A placeholder uses zero
            // sectors and is flagged IsRaidMissing, so it counts toward DeviceCount but not as a
            // valid member.
            if (VisibilityMirror == Visibility.Visible)
            {
                // The image placeholder has no file behind it, so it carries no size or creation
                // time.
                AddDeviceInfo _device = new AddDeviceInfo();
                _device.Icon = System.SystemConfigHelper.Config["FileIcon"];
                _device.IsRaidMissing = true;
                // Placeholders show a localized label in place of a file path.
                _device.Path = Language.Get("LANGKEY_Kong_03150");
                _device.IsRaidEnabled = true;
                _device.TotalSection = 0;

                // A placeholder is refused once the list already holds 128 rows, matching the
                // 128-device limit in Star.
                if (MirrorRaidDeviceItemsSource.Count + 1 > 128)
                {
                    DorrevexMessageBox.ShowInfo(_DeviceErrTip, true, true);
                    return;
                }

                MirrorRaidDeviceItemsSource.Add(_device);
            }
            else
            {
                // The disk placeholder is a bare DeviceInfo with both of its name fields filled
                // with localized labels for the grid.
                DeviceInfo _rdevice = new DeviceInfo();
                _rdevice.IsRaidMissing = true;
                _rdevice.Name = Language.Get("LANGKEY_Kong_03151");
                _rdevice.NameDesc = Language.Get("LANGKEY_Kong_03152");
                _rdevice.IsRaidEnabled = true;
                _rdevice.TotalSection = 0;

                if (RaidDeviceItemsSource.Count + 1 > 128)
                {
                    DorrevexMessageBox.ShowInfo(_DeviceErrTip, true, true);
                    return;
                }

                // Placeholders are added at the end. The move commands can then put them into the
                // slot of the missing member.
                RaidDeviceItemsSource.Add(_rdevice);
            }
            // Reached only when a placeholder was actually added, because the limit branches
            // return first.
            DeviceCount += 1;
        }
        #endregion


        #region 自动分析命令
        /// <summary>
        /// 自动分析命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AutoAnalyzeCommand
        {
            get
            {
                return _AutoAnalyzeCommand;
            }
            set { _AutoAnalyzeCommand = value; }
        }

        /// <summary>
        /// Recomputes which manual RAID settings are enabled from the auto-analyze flag, the RAID
        /// type and the manufacturer.
        /// </summary>
        private void _DoAutoAnalyzeCommand()
        {
            // With automatic analysis on, all manual setting groups are disabled.
            if (IsAutoAnalyze)
            {
                RotateMod = false;
                SectorSize = false;
                Manufacturer = false;
                LazyCheck = false;
                return;
            }

            // Both selections are cast only when auto-analyze is off, so a null selection matters
            // only on this path.
            RaidType RaidTypeSelectedValue = (RaidType)RaidTypeSelectedItem.Value;
            DORREVEX.DF.Domain.Manufacturer manufacturer = (DORREVEX.DF.Domain.Manufacturer)ManufacturerSelectedItem.Value;

            // Only striped-with-parity style types expose rotation, manufacturer and delay. Delay
            // is enabled only for Ami. Sector size is enabled for every type.
            if (RaidTypeSelectedValue != RaidType.SingleStriped && RaidTypeSelectedValue != RaidType.Data)
            {
                RotateMod = true;
                Manufacturer = true;
                // For example, choosing Ami enables LazyCheck, while any other manufacturer
                // disables it, even if it was enabled before.
                LazyCheck = manufacturer == DORREVEX.DF.Domain.Manufacturer.Ami;
            }
            // For Data and SingleStriped, RotateMod, Manufacturer and LazyCheck keep whatever
            // values they already had. Only SectorSize is switched on here.
            SectorSize = true;
        }



        #endregion

        /// <summary>
        /// Used only by Star's Ami delay checks, once in the disk branch and once in the image
        /// branch.
        /// </summary>
        private bool Is2Pow(int num)
        {
            // Power-of-two test through the lowest set bit: 8 gives 8 & 7 = 0 and passes, 6 gives
            // 6 & 5 = 4 and fails. The num > 0 guard rejects 0, which would otherwise pass because
            // 0 & -1 is 0. 1 passes as 2^0, so a DelaySize reset to 1 always satisfies the Ami
            // rule.
            return num > 0 && (num & (num - 1)) == 0;
        }



        #endregion


        #region Raid组合属性

        /// <summary>
        /// Raid组合 BitloceDevice
        /// </summary>
        public bool IsCheckedBitlockerDevice
        {
            // Written only by OnEditBitLockerCommand after a rescan, and read by Star before any
            // add.
            get { return _isCheckedBitlockerDevice; }
            set { _isCheckedBitlockerDevice= value;OnPropertyChanged("IsCheckedBitlockerDevice");}
        }

        #endregion
        #endregion
        #endregion
    }
}
