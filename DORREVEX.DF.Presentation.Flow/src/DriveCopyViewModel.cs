/*
 * Sets up and starts a disk-to-disk copy from the selected source to the selected target, with
 * optional hash verification and wiping of leftover sectors, and handles the result when it
 * finishes. On start, Verify runs first and then Execute. Execute turns the UI flags into
 * DiskCopyParas, writes a DeviceManagerInfo record to the log file for the current mode, and
 * passes the parameters and the Dsr notifier to MFDeviceManager.Copy. The notifier's OnCompleted
 * callback later calls _ProgressCompleted. The per-mode log file also marks a copy that can be
 * resumed: a matching earlier record makes Execute offer to continue, and the file is deleted only
 * in the success branch.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.IO;
    using System.Utility;
    using System.Wpf.Control;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.FoundationService.Localization;
    using DORREVEX.XDD.Control;
    using System.Windows.Controls;
    /// <summary>
    /// Holds the shared copy settings and the resume logic; Dsr and the button flags come from the
    /// base class and are changed both when the copy starts and when it completes.
    /// </summary>
    public abstract class DriveCopyViewModel
        : DriveViewModelBase
    {
        #region 日志路径
        /// <summary>
        /// D-One复制日志路径。
        /// </summary>
        protected static readonly string log_left_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mf_copy_log_left.log");

        /// <summary>
        /// D-Two复制日志路径。
        /// </summary>
        protected static readonly string log_right_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mf_copy_log_right.log");
        #endregion

        #region 默认参数
        /// <summary>
        /// 默认选择Verify，如勾选Verify，MD5验证。
        /// </summary>
        private bool _IsMD5Verify = true;

        /// <summary>
        /// 是否MD5验证。
        /// </summary>
        public bool IsMD5Verify
        {
            get { return _IsMD5Verify; }
            set
            {
                // These flags do not exclude each other; several can be true at once, and Execute
                // and _IsUiArgsEqulas decide how that combination is read.
                _IsMD5Verify = value;
                OnPropertyChanged("IsMD5Verify");
            }
        }

        /// <summary>
        /// 默认选择Verify，如勾选Verify，SHA1验证。
        /// </summary>
        private bool _IsSha1Verify = false;

        /// <summary>
        /// 是否SHA-1验证。
        /// </summary>
        public bool IsSha1Verify
        {
            get { return _IsSha1Verify; }
            set
            {
                _IsSha1Verify = value;
                OnPropertyChanged("IsSha1Verify");
            }
        }

        /// <summary>
        /// 默认选择Verify，如勾选Verify，尝试使用SHA2验证。
        /// </summary>
        private bool _IsSha2Verify = false;

        /// <summary>
        /// 是否SHA2验证。
        /// </summary>
        public bool IsSha2Verify
        {
            get { return _IsSha2Verify; }
            set
            {
                _IsSha2Verify = value;
                OnPropertyChanged("IsSha2Verify");
            }
        }

        /// <summary>
        /// 擦除扇区（默认勾选）
        /// </summary>
        private bool _IsWapeLeftSectors = true;

        /// <summary>
        /// 是否勾选擦除扇区。
        /// </summary>
        public bool IsWapeLeftSectors
        {
            get { return _IsWapeLeftSectors; }
            set
            {
                _IsWapeLeftSectors = value;
                OnPropertyChanged("IsWapeLeftSectors");
            }
        }

        /// <summary>
        /// 填充类型。
        /// </summary>
        private object _FillType;

        /// <summary>
        /// 填充类型。
        /// </summary>
        public object FillType
        {
            // Execute reads this value as a ComboBoxItem and uses its Tag text as the fill
            // character, for both the copy parameters and the log record.
            get { return _FillType; }
            set
            {
                _FillType = value;
                OnPropertyChanged("FillType");
            }
        }
        #endregion

        #region 执行，事件...

        /// <summary>
        /// 启动操作。
        /// </summary>
        protected override void _DoStarCommand()
        {
            // If Verify fails, nothing is started and the button states stay as they were.
            if (!Verify())
            {
                return;
            }

            // Execute returns false when the target is a local disk, when the user cancels the
            // resume question, or when an exception occurs, so the buttons are only changed after
            // the copy has really been handed off.
            if (!Execute())
            {
                return;
            }

            DorrevexPageEventArgs xpea = new DorrevexPageEventArgs();
            xpea.View = this.View;
            // While the copy runs, only Pause is enabled; _ProgressCompleted turns Start and
            // Continue back on.
            IsStarButtonEnabled = false;
            IsContinueButtonEnabled = false;
            IsPauseButtonEnabled = true;
            xpea.BehaviorType = DriveCopyBehavior.Begin;
            Begin(xpea);

        }

        /// <summary>
        /// 任务完成。
        /// </summary>
        protected override void _ProgressCompleted()
        {
            // The buttons are reset the same way whether the copy succeeded or failed.
            IsStarButtonEnabled = true;
            IsContinueButtonEnabled = true;
            IsPauseButtonEnabled = false;
            DorrevexPageEventArgs xpea = new DorrevexPageEventArgs();
            xpea.View = this.View;
            // Dsr is the notifier that Execute created for this run, so its result belongs to the
            // copy that just ended.
            if (Dsr.IsSuccess)
            {
                ProgressMessage = Dsr.Message;
                ProgressValue = 100;

                // Deleting the log for the current mode removes the resume marker, so the next
                // start with the same disks does not ask about continuing.
                switch (this.GetDriveActionType())
                {
                    case MfDriveActionType.One:
                        {
                            DeviceManagerInfo.Delete(log_left_path);
                        }
                        break;
                    default:
                        {
                            DeviceManagerInfo.Delete(log_right_path);
                        }
                        break;
                }
                // Blocks the calling thread for one second before Completed is raised with
                // Success.
                System.Threading.Thread.Sleep(1000);
                xpea.BehaviorType = DriveCopyBehavior.Success;
                this.Completed(xpea);
            }
            else
            {
                // On failure the log file is kept, so a later start with the same source, target
                // and verification can offer to resume.
                xpea.BehaviorType = DriveCopyBehavior.Failure;
                this.Completed(xpea);
            }
        }
        #endregion

        #region 其他操作

        /// <summary>
        /// 执行操作。
        /// </summary>
        public override bool Execute()
        {
            try
            {
                // A new notifier is made for each run, so the OnAdvance handler added with += is
                // attached only once per notifier.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _ProgressCompleted;
                Dsr.OnAdvance += _ProgressAdvance;

                DiskCopyParas diskcopy = new DiskCopyParas();
                diskcopy.SourceDisk = Source.Data as Disk;
                diskcopy.DestDisk = Target.Data as Disk;

                #region 禁止复制到本地盘
                // The local-disk check returns before any log is written or loaded.
                if (diskcopy.DestDisk.IsLocalDisk)
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_JinZhiFuZhiDaoBenDiPanQingZhon_03467"), true, true);
                    return false;
                }
                #endregion

                #region 验证
                // The first true flag wins, in the order MD5, SHA1, SHA2; for example, with both
                // MD5 and SHA2 checked the copy uses MD5.
                if (IsMD5Verify == true)
                {
                    diskcopy.VerifyType = VerifyType.MD5;
                }
                else if (IsSha1Verify == true)
                {
                    diskcopy.VerifyType = VerifyType.SHA1;
                }
                else if (IsSha2Verify == true)
                {
                    diskcopy.VerifyType = VerifyType.SHA2;
                }
                else
                {
                    diskcopy.VerifyType = VerifyType.VerifyNone;
                }
                #endregion

                #region 擦除
                // Tag "0x00" gives fill byte 0 and "0xFF" gives 255; any other tag sets
                // IsWapeLeftSectors but leaves WapeCharType unassigned, and with wiping off
                // neither field is set here.
                if (IsWapeLeftSectors)
                {
                    string charType = TypeExtension.ToSafeString((this.FillType as ComboBoxItem).Tag);
                    diskcopy.IsWapeLeftSectors = true;
                    if (charType.Equals("0x00"))
                    {
                        diskcopy.WapeCharType = 0;
                    }
                    else if (charType.Equals("0xFF"))
                    {
                        diskcopy.WapeCharType = 255;
                    }
                }
                #endregion

                #region D-One,D-Two
                // The same One-or-other split picks the ForensicsType here and the log file path
                // below.
                var da = GetDriveActionType();
                if (da == MfDriveActionType.One)
                {
                    diskcopy.ForensicsType = ForensicsType.ShortCut;
                }
                else
                {
                    diskcopy.ForensicsType = ForensicsType.MerchanPrint;
                }
                #endregion

                #region 日志
                // Loads the record left by the last copy in this mode, if there is one.
                DeviceManagerInfo last = null;
                switch (da)
                {
                    case MfDriveActionType.One:
                        {
                            last = DeviceManagerInfo.Load(log_left_path);
                        }
                        break;
                    default:
                        {
                            last = DeviceManagerInfo.Load(log_right_path);
                        }
                        break;
                }

                #region 重新开始复制
                // A fresh copy (ImageFile) is the default; only an accepted resume switches this
                // to DeviceDisk.
                diskcopy.MirrorFlag = MirrorFlag.ImageFile;
                #endregion

                if (last != null)
                {
                    #region 是否继续上次中断的复制
                    if (_IsUiArgsEqulas(last, diskcopy.SourceDisk, diskcopy.DestDisk))
                    {
                        // The three-way answer is a bool?: true (yes) resumes, false (no) starts
                        // over, and null (cancel) aborts before the new log record is written.
                        bool? result = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouJiXuShangCiZhongDuanDeFu_03468"), Language.Get("LANGKEY_Shi_03469"), Language.Get("LANGKEY_Fou_03470"), Language.Get("LANGKEY_QuXiao_03471"), true);
                        if (result == true)
                        {
                            diskcopy.MirrorFlag = MirrorFlag.DeviceDisk;
                        }
                        else if (result == false)
                        {
                            diskcopy.MirrorFlag = MirrorFlag.ImageFile;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    #endregion
                }

                // The new record replaces the log file before copying, so an interrupted run
                // leaves behind the settings it was started with.
                DeviceManagerInfo di = new DeviceManagerInfo();
                di.Key = DeviceManagerInfo.GetKey(DeviceInfo.Convert(diskcopy.SourceDisk, true));
                di.TargetKey = DeviceManagerInfo.GetKey(DeviceInfo.Convert(diskcopy.DestDisk, true));
                #region Verify数据处理
                // With no hash selected, VerifyType is left unassigned, and _IsUiArgsEqulas reads
                // that as no verification.
                if (IsMD5Verify)
                {
                    di.VerifyType = "MD5";
                }
                else if (IsSha1Verify)
                {
                    di.VerifyType = "SHA1";
                }
                else if (IsSha2Verify)
                {
                    di.VerifyType = "SHA2";
                }
                #endregion
                // Flags are stored as text; for example, a checked wipe box is stored as "True".
                di.IsCopyFill = IsWapeLeftSectors.ToString();
                // The fill tag is recorded even when wiping is off.
                di.CopyChar = TypeExtension.ToSafeString((this.FillType as ComboBoxItem).Tag);
                switch (da)
                {
                    case MfDriveActionType.One:
                        {
                            di.Save(log_left_path);
                        }
                        break;
                    default:
                        {
                            di.Save(log_right_path);
                        }
                        break;
                }
                #endregion

                #region 执行
                // Progress and completion come back later through the Dsr callbacks set up above.
                MFDeviceManager.Copy(diskcopy, Dsr);
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                #region DorrevexPageEventArgs
                // Any exception during setup is reported through Error, and false is returned so
                // _DoStarCommand leaves the buttons unchanged.
                DorrevexPageEventArgs xpea = new DorrevexPageEventArgs();
                xpea.View = this.View;
                xpea.Error = ex;
                Error(xpea);
                #endregion
                return false;
            }
        }

        /// <summary>
        /// 源，目标及配置信息是否与上次相同
        /// </summary>
        /// <param name="info"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool _IsUiArgsEqulas(DeviceManagerInfo info, Device source, Device target)
        {
            // With no earlier record there is nothing to resume.
            if (info == null)
            {
                return false;
            }
            // Source and target must match the stored device keys, computed the same way through
            // DeviceInfo.Convert and GetKey.
            if (!String.Equals(info.Key, DeviceManagerInfo.GetKey(DeviceInfo.Convert(source))))
            {
                return false;
            }
            if (!String.Equals(info.TargetKey, DeviceManagerInfo.GetKey(DeviceInfo.Convert(target))))
            {
                return false;
            }
            // Each checked hash must equal the stored type; when more than one flag is true, the
            // stored text can match only one of them, so the result is false.
            if (IsMD5Verify == true && !"MD5".Equals(info.VerifyType))
            {
                return false;
            }
            if (IsSha1Verify == true && !"SHA1".Equals(info.VerifyType))
            {
                return false;
            }
            if (IsSha2Verify == true && !"SHA2".Equals(info.VerifyType))
            {
                return false;
            }
            // With no hash checked, a stored MD5, SHA1 or SHA2 does not match; a stored value
            // outside these three, including an unset one, still counts as a match.
            if ((IsMD5Verify == false && IsSha2Verify == false && IsSha1Verify == false) && ("MD5".Equals(info.VerifyType) || "SHA1".Equals(info.VerifyType) || "SHA2".Equals(info.VerifyType)))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 安装驱动
        /// <summary>
        /// 安装写保护。
        /// </summary>
        /// <returns>true，成功。false，失败。</returns>
        private Boolean IsInstallCer()
        {
            // Both the driver and the installer executable are resolved under the
            // DorrevexDeleteWriteProtect folder.
            String driverPath = System.Utility.Helper.File.GetPhysicalPath(Path.Combine("DorrevexDeleteWriteProtect", "DorrevexDiskSecureWrite.sys"));
            // The executable path is wrapped in quotes so that a path containing spaces stays one
            // argument.
            String perform = String.Format("\"{0}\"", System.Utility.Helper.File.GetPhysicalPath(Path.Combine("DorrevexDeleteWriteProtect", "DorrevexWriteProtect.exe")));
            // The arguments hold the install command, the service name, the quoted driver path and
            // a numeric value, in that order.
            String args = String.Format(" DORREVEX_InstallDriver DorrevexDiskSecureWrite \"{0}\" 370050", driverPath);

            try
            {
                // The process result is converted to an integer, and any value other than zero
                // counts as failure.
                if (Convert.ToInt32(ExeHelper.ExecOuterProcReturn(perform, args)) != 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // If the launch or the conversion throws, the error is logged with the executable
                // path and the install is reported as failed.
                LogHelper.Error(string.Format(Language.Get("LANGKEY_ZhiXingChengXuFaShengCuoWu_03472"), perform), e);
                return false;
            }

            return true;
        }
        #endregion
    }
}
