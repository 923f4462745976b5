/*
 * Backs a WPF page for imaging a disk or partition to a DD, E01 or AFF image, with optional
 * verification by MD5, SHA1 or SHA2. The bound properties hold the chosen device, image type,
 * verify type, target path, E01 case details and progress, and the mirror-type setters switch
 * visibility and rewrite the path extension. _DoMirrorCommandEx checks the input, builds a
 * DDMirrorParas and starts Case.DDMirror with a fresh Dsr whose OnCompleted calls
 * _AddDeviceCompleted. For DD runs a DeviceManagerInfo record is saved at log_path before the run
 * starts and deleted when the run succeeds. _LoadDevices and _CheckMirror read that record back so
 * the user can resume a DD run that did not succeed.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Wpf.Control;
using DORREVEX.DF.DeviceService;
using System.IO;
using DORREVEX.DF.FoundationService.Localization;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 镜像ViewModel
    /// </summary>
    public partial class DeviceManagerViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// File passed to DeviceManagerInfo.Load, Save and Delete; it holds the settings of the
        /// last DD run and is what a later load offers to resume.
        /// </summary>
        private string log_path;
        /// <summary>
        /// E01入口数据
        /// </summary>
        private ObservableCollection<DORREVEX.DF.Domain.CommonEnum.Code> _e01TypeData;
        /// <summary>
        /// The setter raises no change notification, so a new collection assigned after binding is
        /// not announced to the view.
        /// </summary>
        public ObservableCollection<DORREVEX.DF.Domain.CommonEnum.Code> E01TypeData
        {
            get { return _e01TypeData; }
            set { _e01TypeData = value; }
        }

        /// <summary>
        /// E01入口选择Item
        /// </summary>
        private DORREVEX.DF.Domain.CommonEnum.Code _E01TypeSelectedItem;
        /// <summary>
        /// Its Value becomes param.format for both E01 and AFF runs, so it must be set before
        /// either starts.
        /// </summary>
        public DORREVEX.DF.Domain.CommonEnum.Code E01TypeSelectedItem
        {
            get { return _E01TypeSelectedItem; }
            set
            {
                _E01TypeSelectedItem = value;
                OnPropertyChanged("E01TypeSelectedItem");
            }
        }

        /// <summary>
        /// E01压缩数据
        /// </summary>
        private ObservableCollection<DORREVEX.DF.Domain.CommonEnum.Code> _e01CompressData;
        public ObservableCollection<DORREVEX.DF.Domain.CommonEnum.Code> E01CompressData
        {
            get { return _e01CompressData; }
            set { _e01CompressData = value; }
        }

        /// <summary>
        /// E01压缩选择Item
        /// </summary>
        private DORREVEX.DF.Domain.CommonEnum.Code _E01CompressSelectedItem;
        /// <summary>
        /// Used as the compression value only for E01 runs; AFF runs read AFFCompressSelectedItem.
        /// </summary>
        public DORREVEX.DF.Domain.CommonEnum.Code E01CompressSelectedItem
        {
            get { return _E01CompressSelectedItem; }
            set 
            {
                _E01CompressSelectedItem = value;
                this.OnPropertyChanged("E01CompressSelectedItem");
            }
        }

        /// <summary>
        /// AFF压缩数据
        /// </summary>
        private ObservableCollection<DORREVEX.DF.Domain.CommonEnum.Code> _AFFCompressData;
        public ObservableCollection<DORREVEX.DF.Domain.CommonEnum.Code> AFFCompressData
        {
            get { return _AFFCompressData; }
            set { _AFFCompressData = value; }
        }

        /// <summary>
        /// AFF压缩选择Item
        /// </summary>
        private DORREVEX.DF.Domain.CommonEnum.Code _AFFCompressSelectedItem;
        public DORREVEX.DF.Domain.CommonEnum.Code AFFCompressSelectedItem
        {
            get { return _AFFCompressSelectedItem; }
            set
            {
                _AFFCompressSelectedItem = value;
                this.OnPropertyChanged("AFFCompressSelectedItem");
            }
        }

        /// <summary>
        /// 案件编号
        /// </summary>
        private string _CaseNum;
        /// <summary>
        /// CaseNum, EvdienceNum, ExaminerName and Description are written into the E01/AFF case
        /// header; a null value is turned into an empty string just before the run starts.
        /// </summary>
        public string CaseNum
        {
            get { return _CaseNum; }
            set 
            { 
                _CaseNum = value;
                this.OnPropertyChanged("CaseNum");
            }
        }

        /// <summary>
        /// 证据编号
        /// </summary>
        private string _EvdienceNum;
        public string EvdienceNum
        {
            get { return _EvdienceNum; }
            set 
            {
                _EvdienceNum = value;
                this.OnPropertyChanged("EvdienceNum");
            }
        }

        /// <summary>
        /// 检验员姓名
        /// </summary>
        private string _ExaminerName;
        public string ExaminerName
        {
            get { return _ExaminerName; }
            set 
            { 
                _ExaminerName = value;
                this.OnPropertyChanged("ExaminerName");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set 
            { 
                _Description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// 镜像路径控件可见性
        /// </summary>
        private Visibility _ViewVisibility;
        /// <summary>
        /// Visible for DD and E01, collapsed for AFF, as set by the three mirror-type setters.
        /// </summary>
        public Visibility ViewVisibility
        {
            get { return _ViewVisibility; }
            set
            {
                _ViewVisibility = value;
                OnPropertyChanged("ViewVisibility");
            }
        }
        

        /// <summary>
        /// E01属性控件可见性
        /// </summary>
        private Visibility _E01Visibility;
        public Visibility E01Visibility
        {
            get { return _E01Visibility; }
            set
            {
                _E01Visibility = value;
                OnPropertyChanged("E01Visibility");
            }
        }

        /// <summary>
        /// AFF属性控件可见性
        /// </summary>
        private Visibility _AFFVisibility;
        public Visibility AFFVisibility
        {
            get { return _AFFVisibility; }
            set
            {
                _AFFVisibility = value;
                this.OnPropertyChanged("AFFVisibility");
            }
        }


        /// <summary>
        /// Offers to resume the DD run stored at log_path and, if the user accepts, puts that run's
        /// device, path, image type and verify type back into the UI. Returns false when no record
        /// loads, ItemsSource is null, the stored device is not in the current list, or the user
        /// declines.
        /// </summary>
        private bool _CheckMirror()
        {
            // Reads the record each time, so the answer follows whatever the last run saved or
            // deleted.
            DeviceManagerInfo info = DeviceManagerInfo.Load(log_path);
            DeviceInfo found = null;
            if (info == null || this.ItemsSource == null)
            {
                return false;
            }
            // Matches the record's Key against the keys of the loaded devices; a device that is no
            // longer attached gives null and ends the check.
            found = this._GetDeviceInfoFromDeviceManagerInfo(info);
            if (found == null)
            {
                return false;
            }
            if (!DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouJiXuShangCiDeJingXiang_03177"), Language.Get("LANGKEY_Shi_03178"), Language.Get("LANGKEY_Fou_03179"), true))
            {
                // Declining deletes the record, so the same run is not offered again.
                DeviceManagerInfo.Delete(log_path);
                return false;
            }
            // The path is restored before the type flag, because setting IsDDMirror or IsE01Mirror
            // calls UpdatePath on the current MirrorPath and would otherwise act on the old path.
            this.MirrorPath = info.MirrorPath;
            found.Checked = true;

            // Only "DD" and "E01" are handled; any other stored type leaves the mirror flags as
            // they are.
            string type = info.MirrorType;
            switch (type)
            {
                case "DD":
                    IsDDMirror = true;
                    break;
                case "E01":
                    IsE01Mirror = true;
                    break;
            }

            // Verify type is restored after the mirror type, so the MD5 reset in the IsE01Mirror
            // setter does not overwrite the stored choice.
            type = info.VerifyType;
            if (type == "MD5")
            {
                IsMD5Verify = true;
            }
            else if (type == "None")
            {
                IsNoneVerify = true;
            }
            else if (type == "SHA1")
            {
                IsSha1Verify = true;
            }
            else if (type == "SHA2")
            {
                IsSha2Verify = true;
            }

            return true;
        }
        

        /// <summary>
        /// 从DeviceManagerInfo里获得DeviceInfo(获得ItemSource里需要显示界面上的)
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private DeviceInfo _GetDeviceInfoFromDeviceManagerInfo(DeviceManagerInfo info)
        {
            // Callers check ItemsSource for null first, because the search below reads it
            // directly; the search passes p.Items as the child selector and returns the first
            // DeviceInfo whose DeviceManagerInfo.GetKey equals info.Key.
            if (info == null)
            {
                return null;
            }

            //找到当时点击的DeviceInfo
            return this.ItemsSource.FirstOrDefaultEx(p => p.Items, i => info.Key.Equals(DeviceManagerInfo.GetKey(i)));
        }

        /// <summary>
        /// 判断UI参数是否和日志里存储的参数相等
        /// </summary>
        /// <returns></returns>
        private bool _IsUiArgsEqulas(DeviceManagerInfo info)
        {
            // True only when the stored record has the same device, the same MirrorPath and
            // matching type strings for every mirror and verify flag that is set; a flag that is
            // false is not checked.
            if (info == null)
            {
                return false;
            }

            if (this.ItemsSource == null || this._GetDeviceInfoFromDeviceManagerInfo(info) == null)
            {
                return false;
            }

            // Both sides hold the UI path, for example "D:\img\case1.DD", because the record
            // stores MirrorPath before it is changed to ".dd" for the run; the string comparison
            // is ordinal and case-sensitive.
            if (!this.MirrorPath.Equals(info.MirrorPath))
            {
                return false;
            }

            // The flags are checked separately, so if none is set the type checks all pass.
            if (IsDDMirror)
            {
                if (!info.MirrorType.Equals("DD"))
                {
                    return false;
                }
            }
            if (IsE01Mirror)
            {
                if (!info.MirrorType.Equals("E01"))
                {
                    return false;
                }
            }
            if (IsMD5Verify)
            {
                if (!info.VerifyType.Equals("MD5"))
                    return false;
            }
            if (IsNoneVerify)
            {
                if (!info.VerifyType.Equals("None"))
                    return false;
            }
            if (IsSha1Verify)
            {
                if (!info.VerifyType.Equals("SHA1"))
                    return false;
            }
            if (IsSha2Verify)
            {
                if (!info.VerifyType.Equals("SHA2"))
                    return false;
            }

            // Reached only when every check passed; with IsDDMirror and IsMD5Verify set, the
            // record needs MirrorType "DD" and VerifyType "MD5".
            return true;
        }


        /// <summary>
        /// When set and matched to a loaded device in _LoadDevices, that device is pre-checked and
        /// the resume offer is skipped.
        /// </summary>
        public DORREVEX.DF.Domain.FileX CurrentFileX { get; set; }

        /// <summary>
        /// ItemsSource
        /// </summary>
        IEnumerable<DeviceInfo> _ItemsSource;
        public IEnumerable<DeviceInfo> ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                _ItemsSource = value;
                this.OnPropertyChanged("ItemsSource");
            }
        }

        /// <summary>
        /// Columns
        /// </summary>
        IEnumerable<DORREVEX.XDD.Control.GridViewColumn> _ColumnsSource;
        public IEnumerable<DORREVEX.XDD.Control.GridViewColumn> ColumnsSource
        {
            get { return _ColumnsSource; }
            set
            {
                _ColumnsSource = value;
                this.OnPropertyChanged("ColumnsSource");
            }
        }

        /// <summary>
        /// 进度条当前值
        /// </summary>
        double _ProgressValue;
        public double ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// 进度最大值
        /// </summary>
        double _ProgressMaxValue;
        public double ProgressMaxValue
        {
            get { return _ProgressMaxValue; }
            set
            {
                _ProgressMaxValue = value;
                this.OnPropertyChanged("ProgressMaxValue");
            }
        }

        /// <summary>
        /// 进度框当前进度数值
        /// </summary>
        string _ProgressMessage;
        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set
            {
                _ProgressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }

        /// <summary>
        /// Also drives the Start button inside the view's progress control through
        /// SetProgressButtonsEnable.
        /// </summary>
        private bool _IsMirrorButtonEnabled = false;
        /// <summary>
        /// 获取或设置镜像界面Start按钮的Enabled属性的值。
        /// </summary>
        public bool IsMirrorButtonEnabled
        {
            get { return _IsMirrorButtonEnabled; }
            set
            {
                _IsMirrorButtonEnabled = value;
                // Runs before the change notification and only queues the view update, so the
                // button may change after the property does.
                SetProgressButtonsEnable(_IsMirrorButtonEnabled);
                OnPropertyChanged("IsMirrorButtonEnabled");
            }
        }

        /// <summary>
        /// 前界面选择了Verify选项后，两个界面都相应的更改
        /// </summary>
        private bool _IsNoneVerify;
        public bool IsNoneVerify
        {
            get { return _IsNoneVerify; }
            set
            {
                _IsNoneVerify = value;
                this.OnPropertyChanged("IsNoneVerify");
            }
        }

        /// <summary>
        /// The four verify flags are separate booleans; the mirror command takes the first true one
        /// in the order None, MD5, SHA1, SHA2.
        /// </summary>
        private bool _IsMD5Verify;
        public bool IsMD5Verify
        {
            get { return _IsMD5Verify; }
            set
            {
                _IsMD5Verify = value;
                this.OnPropertyChanged("IsMD5Verify");
            }
        }

        private bool _IsSha1Verify;
        public bool IsSha1Verify
        {
            get { return _IsSha1Verify; }
            set
            {
                _IsSha1Verify = value;
                this.OnPropertyChanged("IsSha1Verify");
            }
        }

        private bool _IsSha2Verify;
        public bool IsSha2Verify
        {
            get { return _IsSha2Verify; }
            set
            {
                _IsSha2Verify = value;
                this.OnPropertyChanged("IsSha2Verify");
            }
        }

        /// <summary>
        /// 普通镜像标记
        /// </summary>
        private bool _IsDDMirror;
        /// <summary>
        /// The existing comment inside the setter covers the side effects; the notification for
        /// IsDDMirror is raised after them.
        /// </summary>
        public bool IsDDMirror
        {
            get { return _IsDDMirror; }
            set
            {
                _IsDDMirror = value;
                // Setting true shows the path and hides the E01 and AFF options; setting false
                // changes nothing else.
                if (_IsDDMirror)
                {
                    ViewVisibility = Visibility.Visible;
                    E01Visibility = AFFVisibility = Visibility.Collapsed;
                    this.UpdatePath(".DD");
                    //允许支持None选项
                    this.IsEnabledNoneVerify = true;
                }
                this.OnPropertyChanged("IsDDMirror");
            }
        }

        /// <summary>
        /// e01镜像标记
        /// </summary>
        private bool _IsE01Mirror;
        public bool IsE01Mirror
        {
            get { return _IsE01Mirror; }
            set
            {
                _IsE01Mirror = value;
                // Unlike IsDDMirror, the notification here comes before the side effects below.
                this.OnPropertyChanged("IsE01Mirror");
                // E01 runs cannot use None; IsMD5Verify is set true here, and other verify flags
                // are not cleared by this setter.
                if (_IsE01Mirror)
                {
                    //设置镜像路径界面的可见性
                    ViewVisibility = Visibility.Visible;
                    //不支持None选项
                    this.IsEnabledNoneVerify = false;
                    //AFF隐藏
                    this.AFFVisibility = Visibility.Collapsed;
                    //E01可见
                    E01Visibility = Visibility.Visible;
                    //重置校验方式
                    IsMD5Verify = true;
                    // Changes only the extension of an existing path, for example
                    // "D:\img\case1.DD" becomes "D:\img\case1.E01"; a blank path is left as it is.
                    this.UpdatePath(".E01");
                }
            }
        }

        /// <summary>
        /// AFF镜像标记
        /// </summary>
        private bool _IsAFFMirror;
        public bool IsAFFMirror
        {
            get { return _IsAFFMirror; }
            set
            {
                _IsAFFMirror = value;
                this.OnPropertyChanged("IsAFFMirror");
                if (_IsAFFMirror)
                {
                    // AFF hides the path panel that DD and E01 show, while the path itself still
                    // gets the ".AFF" extension.
                    ViewVisibility = Visibility.Collapsed;
                    //E01隐藏
                    E01Visibility = Visibility.Collapsed;
                    //AFF可见
                    this.AFFVisibility = Visibility.Visible;
                    //允许支持None选项
                    this.IsEnabledNoneVerify = true;
                    this.UpdatePath(".AFF");
                }
            }
        }

        /// <summary>
        /// 是否允许点击NONE单选框
        /// </summary>
        private bool _IsEnabledNoneVerify;
        /// <summary>
        /// False only after E01 is chosen; DD and AFF set it back to true.
        /// </summary>
        public bool IsEnabledNoneVerify
        {
            get { return _IsEnabledNoneVerify; }
            set 
            { 
                _IsEnabledNoneVerify = value;
                this.OnPropertyChanged("IsEnabledNoneVerify");
            }
        }

        /// <summary>
        /// 镜像路径
        /// </summary>
        string _MirrorPath;
        /// <summary>
        /// The image target; its root gives the drive whose free space is checked, and
        /// _DoStopCommand clears it.
        /// </summary>
        public string MirrorPath
        {
            get { return _MirrorPath; }
            set
            {
                _MirrorPath = value;
                OnPropertyChanged("MirrorPath");
            }
        }

        /// <summary>
        /// 镜像动作的结果通知
        /// </summary>
        DefaultAsynNotify _Dsr = null;
        /// <summary>
        /// A new instance is created for every run and handed to Case.DDMirror; _DoStopCommand
        /// passes the current one to Case.Stop, and _AddDeviceCompleted reads IsSuccess and Message
        /// from it.
        /// </summary>
        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set 
            {
                _Dsr = value;
                this.OnPropertyChanged("Dsr");
            }
        }

        /// <summary>
        /// While IsOperating is true the user is asked whether to close; Yes stops the run and
        /// allows closing, No returns false and keeps the window open.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (this.IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(global::DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiJingXiangGuanBiChuangK_03180"), Language.Get("LANGKEY_Shi_03181"), Language.Get("LANGKEY_Fou_03182"), true))
                {
                    _DoStopCommand();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        public RelayCommand MirrorCommand { get; set; }

        /// <summary>
        /// Checks the input, builds the run parameters and starts the image, returning true only
        /// when Case.DDMirror was called. isShowQuestion is true for the Start command; false is
        /// used by _LoadDevices after the user has already agreed to resume, so no second question
        /// is asked.
        /// </summary>
        private bool _DoMirrorCommandEx(bool isShowQuestion)
        {
            DeviceInfo checkedDevice = null;
            DriveInfo targetDrive = null;
            DorrevexPageEventArgs arg = null;
            Disk disk = null;
            Partition partition = null;
            DeviceManagerInfo info = null;

            if (this.MirrorPath.IsNullOrEmptyOrWhiteSpace())
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeJingXiangLuJing_03183"), true, true);
                return false;
            }
            // Shows a message and stops when DevicekLogic.Single.HasChecked returns false for
            // ItemsSource.
            if (!DevicekLogic.Single.HasChecked(this.ItemsSource))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeYaoJingXiangDeSheBei_03184"), true, true);
                return false;
            }

            // Path.GetPathRoot gives, for example, "D:\" from "D:\img\case1.DD", so free space is
            // read from that drive.
            targetDrive = new DriveInfo(Path.GetPathRoot(this.MirrorPath));

            //拿到当前选择的设备
            DevicekLogic.Single.Traversal(this.ItemsSource, d =>
            {
                // Each checked device overwrites the last, so if several are checked the last one
                // the traversal visits is imaged.
                if (d.Checked ?? false)
                {
                    checkedDevice = d;
                }
            });

            //获得选中的镜像设备的大小
            if (checkedDevice.Data is Disk)
            {
                disk = checkedDevice.Data as Disk;
            }
            else if (checkedDevice.Data is Partition)
            {
                partition = checkedDevice.Data as Partition;
            }
            else
            {
                // Only Disk and Partition data can be imaged; anything else returns false with no
                // message.
                return false;
            }

            //检查镜像保存的目标盘的容量是否大于镜像源盘
            if ((ulong)targetDrive.TotalFreeSpace < (partition == null ? disk.Size : partition.Size))
            {
                // Example: 500 GB free on the target and a 600 GB partition shows the partition
                // message and returns false; a whole disk uses the other message key.
                DorrevexMessageBox.ShowInfo(Language.Get(partition == null ? "LANGKEY_CiPanKongJianBuZu_03185" : "LANGKEY_CiPanKongJianBuZu_03186"), true, true);
                return false;
            }

            // Created before the try so the catch block can always report through it.
            arg = new DorrevexPageEventArgs();
            arg.View = this.View;
            arg.BehaviorType = DeviceManagerBehavior.Mirror;

            try
            {
                DDMirrorParas param = new DDMirrorParas();
                // Mirror parameters are built inside the try, so any exception, such as a null
                // selected item in the E01/AFF branch, is reported through Error and the method
                // returns false.
                param.diskInfo = DeviceInfo.Update(this.ItemsSource);

                // If none of the verify flags is set, verifyType keeps its default value.
                if (IsNoneVerify)
                {
                    param.verifyType = VerifyType.None;
                }
                else if (IsMD5Verify)
                {
                    param.verifyType = VerifyType.MD5;
                }
                else if (IsSha1Verify)
                {
                    param.verifyType = VerifyType.SHA1;
                }
                else if (IsSha2Verify)
                {
                    param.verifyType = VerifyType.SHA2;
                }

                param.mirrorPath = this.MirrorPath;
                // DD, E01 and AFF are tried in that order; if none is set, mirrorType keeps its
                // default.
                if (this.IsDDMirror)
                {
                    param.mirrorType = MirrorType.DD;
                }
                else if (this.IsE01Mirror)
                {
                    param.mirrorType = MirrorType.E01;
                }
                else if (this.IsAFFMirror)
                {
                    param.mirrorType = MirrorType.AFF;
                }

                param.forensicsType = ForensicsType.Normal;

                // Only DD runs can resume; the flag chooses between continuing the stored run
                // (Normal) and starting over (MirrorAgain).
                if (param.mirrorType == MirrorType.DD)
                {
                    info = DeviceManagerInfo.Load(log_path);

                    // Resuming needs the stored record to match the current UI and
                    // Case.IsContinueMirror to agree; with isShowQuestion true the user is also
                    // asked through _CheckMirror, and answering No there deletes the record and
                    // falls back to MirrorAgain.
                    if (this._IsUiArgsEqulas(info) && Case.IsContinueMirror(param))
                    {
                        if (!isShowQuestion)
                        {
                            param.mirrorFlag = MirrorFlag.Normal;
                        }
                        else if (this._CheckMirror())
                        {
                            param.mirrorFlag = MirrorFlag.Normal;
                        }
                        else
                        {
                            param.mirrorFlag = MirrorFlag.MirrorAgain;
                        }
                    }
                    else
                    {
                        param.mirrorFlag = MirrorFlag.MirrorAgain;
                    }

                    if (param.mirrorPath != null)
                    {
                        // The engine gets a lower-case ".dd" path, for example "D:\img\case1.DD"
                        // becomes "D:\img\case1.dd", while MirrorPath and the saved record keep
                        // the UI form.
                        param.mirrorPath = Path.ChangeExtension(param.mirrorPath, ".dd");
                    }
                }
                else if (param.mirrorType == MirrorType.E01 || param.mirrorType == MirrorType.AFF)
                {
                    // AFF runs also take the format from the E01 type selection.
                    param.format = (byte)E01TypeSelectedItem.Value;
                    param.compressType = param.mirrorType == MirrorType.E01 ? E01CompressSelectedItem.Value : AFFCompressSelectedItem.Value;
                    // For E01 the path is passed through TrimEnd with the ".E01" suffix and
                    // ordinal comparison; AFF keeps its path as it is.
                    param.mirrorPath = param.mirrorType == MirrorType.E01 ? param.mirrorPath.TrimEnd(".E01", StringComparison.Ordinal) : param.mirrorPath;
                    param.mirrorFlag = MirrorFlag.MirrorAgain;
                    // The case header starts from its default value and only the four fields below
                    // are filled in.
                    param.caseInfo = default(DORREVEX.DF.Domain.PEWF_CASE_INFO);

                    // Null fields are turned into empty strings because Encoding.GetBytes throws
                    // on a null string; each assignment also raises a change notification.
                    this.CaseNum = string.IsNullOrEmpty(this.CaseNum) ? string.Empty : this.CaseNum;
                    this.EvdienceNum = string.IsNullOrEmpty(this.EvdienceNum) ? string.Empty : this.EvdienceNum;
                    this.ExaminerName = string.IsNullOrEmpty(this.ExaminerName) ? string.Empty : this.ExaminerName;
                    this.Description = string.IsNullOrEmpty(this.Description) ? string.Empty : this.Description;
                    // Encoding.Unicode writes two bytes per character, so "AB" becomes four bytes
                    // before LenthTo with 32 (1024 for the description) is applied.
                    param.caseInfo.case_num = System.Text.Encoding.Unicode.GetBytes(this.CaseNum).LenthTo(32);
                    param.caseInfo.evdience_num = System.Text.Encoding.Unicode.GetBytes(this.EvdienceNum).LenthTo(32);
                    param.caseInfo.examiner_name = System.Text.Encoding.Unicode.GetBytes(this.ExaminerName).LenthTo(32);
                    param.caseInfo.description = System.Text.Encoding.Unicode.GetBytes(this.Description).LenthTo(1024);
                }

                // Dsr is replaced before starting, so _AddDeviceCompleted and a later stop both
                // refer to this run.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _AddDeviceCompleted;
                // Only the resume path started by _LoadDevices puts the progress control into its
                // running state here.
                if (!isShowQuestion)
                {
                    (this.View as DeviceManager).progress.IsRunStatus = true;
                }
                // Disabling Start and setting IsOperating make CloseingWindow ask before closing
                // until _AddDeviceCompleted or a stop resets them.
                IsMirrorButtonEnabled = false;
                IsOperating = true;

                // A DD record is written with a new BeginTime before each DD run, even a resumed
                // one, so a run that does not succeed can be offered again on the next load.
                if (param.mirrorType == MirrorType.DD)
                {
                    info = new DeviceManagerInfo();
                    info.BeginTime = DateTime.Now.ToString();
                    info.Key = DeviceManagerInfo.GetKey(checkedDevice);
                    info.MirrorPath = MirrorPath;
                    if (this.IsDDMirror)
                    {
                        info.MirrorType = "DD";
                    }
                    if (this.IsE01Mirror)
                    {
                        info.MirrorType = "E01";
                    }

                    // These checks are independent, so if several verify flags are set the last
                    // one (SHA2 before SHA1 before MD5 before None) is stored, unlike the
                    // first-match order used for param.verifyType.
                    if (IsNoneVerify)
                    {
                        info.VerifyType = "None";
                    }
                    if (IsMD5Verify)
                    {
                        info.VerifyType = "MD5";
                    }
                    if (IsSha1Verify)
                    {
                        info.VerifyType = "SHA1";
                    }
                    if (IsSha2Verify)
                    {
                        info.VerifyType = "SHA2";
                    }
                    info.Save(log_path);
                }
                else
                {
                    // Non-DD runs cannot resume, so any older DD record is removed.
                    DeviceManagerInfo.Delete(log_path);
                }

                // The same DDMirror call starts DD, E01 and AFF runs, and Dsr receives the result.
                this.Case.DDMirror(param, Dsr);

                // Called with the page's window and a localized label after the run has been
                // started.
                WindowShotHelper.RecordShotLog(Window.GetWindow(this.View), Language.Get("LANGKEY_JingXiangJieMianSheZhi_03187"), "");
                return true;
            }
            catch (Exception ex)
            {
                // The exception is passed to Error with the Mirror behavior and the method returns
                // false.
                arg.Error = ex;
                Error(arg);
            }
            return false;
        }

        /// <summary>
        /// 更新镜像路径
        /// </summary>
        /// <param name="nameSuffix"></param>
        private void UpdatePath(string nameSuffix)
        {
            // Keeps the directory and base name and replaces only the extension;
            // "D:\img\case1.AFF" with ".DD" gives "D:\img\case1.DD".
            string directory, name;
            if (this.MirrorPath.IsNullOrEmptyOrWhiteSpace())
                return;
            directory = Path.GetDirectoryName(this.MirrorPath); 
            name = Path.GetFileNameWithoutExtension(this.MirrorPath);
            MirrorPath = Path.Combine(directory, name + nameSuffix);
        }

        /// <summary>
        /// Entry point for the Start command; always asks before resuming a matching DD run.
        /// </summary>
        public bool _DoMirrorCommand()
        {
            return _DoMirrorCommandEx(true);
        }

        /// <summary>
        /// 镜像完成后执行此方法
        /// </summary>
        void _AddDeviceCompleted()
        {
            // Runs through Dsr.OnCompleted when the run ends; the button and IsOperating are reset
            // whether or not it succeeded.
            DorrevexPageEventArgs arg;
            IsMirrorButtonEnabled = true;
            IsOperating = false;
            // On failure the DD record stays at log_path, so the next _LoadDevices can offer to
            // resume.
            if (Dsr.IsSuccess)
            {
                DeviceManagerInfo.Delete(log_path);
                ProgressMessage = Dsr.Message;
                ProgressValue = 100;
                // Blocks the calling thread for one second with the progress at 100 before
                // Completed moves the page on.
                Thread.Sleep(1000);
                arg = new DorrevexPageEventArgs();
                arg.BehaviorType = DeviceManagerBehavior.Mirror;
                arg.View = this.View;
                Completed(arg);
            }
        }

        void SetProgressButtonsEnable(bool starIsEnabled)
        {
            // The dispatched action reads IsMirrorButtonEnabled when it runs, so it applies the
            // value current at that time.
            DORREVEX.XDD.Control.ControlExtension.BeginInvokeEx(new Action(() =>
            {
                (this.View as DeviceManager).progress.SetStartBtnEnabled(IsMirrorButtonEnabled);
            }));
        }
        
        /// <summary>
        /// 终止操作
        /// </summary>
        public RelayCommand StopCommand { get; set; }
        public void _DoStopCommand()
        {
            // The try covers only queuing the work item and clearing the path; code inside the
            // work item runs on another thread, outside this try.
            try
            {
                // Stopping runs on a thread-pool thread with the loading overlay shown; Start is
                // re-enabled only after Case.Stop returns.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    IsShowLoading = true;
                    LoadingContent = Language.Get("LANGKEY_ZhengZaiNuLiTingZhi_03188");
                    Case.Stop(Dsr);
                    IsMirrorButtonEnabled = true;
                    IsShowLoading = false;
                });

                // Cleared right after queuing, so it is usually empty before the stop has
                // finished.
                MirrorPath = "";
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs arg = new DorrevexPageEventArgs();
                arg.Error = ex;
                arg.BehaviorType = DeviceManagerBehavior.Mirror;
                arg.View = this.View;
                Error(arg);
            }
        }

        /// <summary>
        /// 执行清除数据
        /// </summary>
        public RelayCommand DataClearCommand { get; set; }
        /// <summary>
        /// Raises Completed with the DataClear behavior; an exception thrown from the handlers is
        /// sent to Error.
        /// </summary>
        private void _DoDataClearCommand()
        {
            DorrevexPageEventArgs arg = new DorrevexPageEventArgs();
            arg.View = this.View;
            arg.BehaviorType = DeviceManagerBehavior.DataClear;
            try
            {
                Completed(arg);
            }
            catch (Exception ex)
            {
                arg.Error = ex;
                Error(arg);
            }
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public RelayCommand CancelCommand { get; set; }
        /// <summary>
        /// Raises Completed with the Cancel behavior; unlike data clear, exceptions are not caught
        /// here.
        /// </summary>
        public void _DoCancelCommand()
        {
            DorrevexPageEventArgs arg = new DorrevexPageEventArgs();
            arg.View = this.View;
            arg.BehaviorType = DeviceManagerBehavior.Cancel;
            Completed(arg);
        }

        /// <summary>
        /// 浏览镜像地址
        /// </summary>
        public RelayCommand SelectMirrorPathCommand { get; set; }
        private void _DoSelectMirrorPathCommand()
        {
            string path = null, name = null;
            // Default file name is Case.Name, an underscore, a 14-digit local timestamp and the
            // type's extension, for example "Case1_" plus the digits plus ".DD".
            if (IsDDMirror)
            {
                name = Case.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".DD";
            }
            else if (IsE01Mirror)
            {
                name = Case.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".E01";
            }
            else
            {
                // Any state that is neither DD nor E01 gets ".AFF".
                name = Case.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".AFF";
            }

            // MirrorPath changes only when the dialog returns true, so cancelling keeps the old
            // path.
            if (ResourceBrowser.SaveFileDialog(ref path, name, null))
            {
                this.MirrorPath = path;
            }
        }

        /// <summary>
        /// 加载可镜像的设备
        /// </summary>
        private void _LoadDevices(object o)
        {
            // Loads the devices that can be imaged, then pre-checks the device matching
            // CurrentFileX or, when there is none, offers to resume the stored DD run.
            DeviceInfo found;
            ItemsSource = DeviceInfo.Convert(Case.GetMirrorableDevices());
            IsShowLoading = false;
            // A match with CurrentFileX checks that device and returns, skipping the resume offer.
            if (CurrentFileX != null && ItemsSource != null)
            {
                found = DeviceInfo.GetDeviceFromFilexID(CurrentFileX, ItemsSource);
                if (found != null)
                {
                    ((Device)found.Data).Checked = true;
                    return;
                }
            }

            // _CheckMirror asks the user and puts the stored settings back into the UI; on Yes the
            // run is restarted on the dispatcher with isShowQuestion false, so the question is not
            // asked a second time.
            if (_CheckMirror())
            {
                DORREVEX.XDD.Control.ControlExtension.BeginInvokeEx(new Action(() =>
                {
                    _DoMirrorCommandEx(false);
                }));
            }
        }
    }
}
