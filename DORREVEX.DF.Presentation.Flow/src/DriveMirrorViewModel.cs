/*
 * Runs a disk or partition mirroring page. The start command marks the chosen source item as
 * checked and validates it. Execute then builds mirror parameters from the UI flags and passes
 * them to MFDeviceManager.Mirror, along with an asynchronous notifier whose completion callback
 * resets the buttons. DD runs keep a small resume log per drive side (left or right) in the
 * application directory. Execute compares that log with the current choices to offer continuing an
 * interrupted run, then overwrites it before mirroring, and a successful completion deletes it.
 * E01 runs start with MirrorFlag.FirstRun and delete the log.
 */
using System.IO;
using System.Threading;
using System.Collections.Generic;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using System;
using System.Linq;
using DORREVEX.XDD.Control;
using System.Wpf.Control;


namespace DORREVEX.DF.Presentation.Flow
{
    public abstract partial class DriveMirrorViewModel : DriveViewModelBase
    {
        /// <summary>
        /// This and the four flags below set their backing field and raise a change notification on
        /// every set, even when the value is unchanged; Execute and _IsUiArgsEqulas read them when
        /// the run starts.
        /// </summary>
        public bool IsMD5Verify
        {
            get { return _IsMD5Verify; }
            set
            {
                _IsMD5Verify = value;
                OnPropertyChanged("IsMD5Verify");
            }
        }
        public bool IsSha1Verify
        {
            get { return _IsSha1Verify; }
            set
            {
                _IsSha1Verify = value;
                OnPropertyChanged("IsSha1Verify");
            }
        }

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
        /// 是否DD镜像
        /// </summary>
        public bool IsDDMirror
        {
            get { return _IsDDMirror; }
            set
            {
                _IsDDMirror = value;
                OnPropertyChanged("IsDDMirror");
            }
        }

        public bool IsE01Mirror
        {
            get { return _IsE01Mirror; }
            set
            {
                _IsE01Mirror = value;
                OnPropertyChanged("IsE01Mirror");
            }
        }

        /// <summary>
        /// 点击开始键时执行
        /// </summary>
        protected override void _DoStarCommand()
        {
            DorrevexPageEventArgs args = null;

            if (Source == null)
            {
                return;
            }

            // Must run before Execute, which finds the device to mirror by scanning the Checked
            // flags.
            _SetSelectItem();

            // If Verify or Execute fails, the method returns before any button state changes.
            if (!Verify())
            {
                return;
            }

            if (!Execute())
            {
                return;
            }
            IsStarButtonEnabled = false;

            // DD runs get an enabled pause button; E01 runs get neither pause nor continue; if
            // neither flag is set, the buttons keep their current state.
            if (this.IsDDMirror)
            {
               this.IsContinueButtonEnabled = false;
               IsPauseButtonEnabled = true;
            }
            else if (IsE01Mirror)
            {
                IsContinueButtonEnabled = false;
                IsPauseButtonEnabled = false;
            }

            args = new DorrevexPageEventArgs();
            args.View = this.View;
            args.BehaviorType = DriveMirrorBehavior.Begin;

            // Reached only after Execute has handed the job to MFDeviceManager.Mirror.
            Begin(args);
        }

        /// <summary>
        /// Makes the source the checked item in its disk. A disk is simply checked. A partition
        /// first clears its parent disk and every sibling, so Execute, which tests the disk's own
        /// flag before its partitions, picks exactly that partition.
        /// </summary>
        private void _SetSelectItem()
        {
            if (Source.Data == null)
            {
                return;
            }

            if (Source.Data is Disk)
            {
                ((Device)Source.Data).Checked = true;
            }
            else
            {
                Partition partition = Source.Data as Partition;
                Disk disk = partition.Parent as Disk;
                disk.Checked = false;
                disk.Partitions.ForEach(p => p.Checked = false);
                partition.Checked = true;
            }

            return;
        }

        public override bool Execute()
        {
            try
            {
                // A new notifier for each run; _ProgressCompleted later reads its IsSuccess and
                // Message.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _ProgressCompleted;

                Dsr.OnAdvance += _ProgressAdvance;
                DDMirrorParas para = new DDMirrorParas();

                // The base _GetDiskInfo returns null. In that case ToList throws, the catch below
                // raises Error and Execute returns false.
                para.diskInfo = _GetDiskInfo();

                // The trailing backslash is kept, and _IsUiArgsEqulas compares against the same
                // form.
                para.mirrorPath = Target.Name + "\\";

                para.destPartion = Target.Data as Partition;

                para.mirrorType = IsDDMirror ? MirrorType.DD : MirrorType.E01;

                List<Disk> list = para.diskInfo.ToList();

                Device device = null;

                // Only the first disk is considered: the device is that disk if checked, otherwise
                // its first checked partition, otherwise it stays null.
                Disk disk = para.diskInfo.First();
                if (disk.Checked == true)
                {
                    device = disk;
                }
                else
                {
                    foreach (Partition p in disk.Partitions)
                    {
                        if (p.Checked == true)
                        {
                            device = p;
                            break;
                        }
                    }
                }
                //校验算法
                if (this.IsMD5Verify)
                {
                    para.verifyType = VerifyType.MD5;
                }
                else
                {
                    if (this.IsSha1Verify || this.IsSha2Verify)
                    {
                        para.verifyType = VerifyType.SHA;
                    }
                    else
                    {
                        para.verifyType = VerifyType.None;
                    }
                }

                para.mirrorType = this.IsDDMirror ? MirrorType.DD : MirrorType.E01;
                //固定盘取证方式
                MfDriveActionType type = GetDriveActionType();
                // Left maps to Fixed and Right to Revovable; any other action type leaves
                // forensicsType at its default.
                if (type == MfDriveActionType.Left)
                {
                    para.forensicsType = ForensicsType.Fixed;
                }
                else if (type == MfDriveActionType.Right)
                {
                    para.forensicsType = ForensicsType.Revovable;
                }
                if (para.mirrorType == MirrorType.DD)
                {
                    DeviceManagerInfo info = null;
                    // Any action type other than Left uses the right-side log, here and in the
                    // Save and Delete calls below.
                    if (type == MfDriveActionType.Left)
                        info = DeviceManagerInfo.Load(log_left_path);
                    else
                        info = DeviceManagerInfo.Load(log_right_path);
                    if (info == null)
                    {
                        para.mirrorFlag = MirrorFlag.FirstRun;
                    }
                    else
                    {
                        // Continuing is offered only when the saved log matches the current
                        // device, target and options and Case.IsContinueMirror agrees. A null
                        // answer (the cancel button) aborts the start before the log is rewritten.
                        if (_IsUiArgsEqulas(info, device) && Case.IsContinueMirror(para))
                        {
                            bool? result = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouJiXuShangCiZhongDuanDeJi_03492"), Language.Get("LANGKEY_Shi_03493"), Language.Get("LANGKEY_Fou_03494"), Language.Get("LANGKEY_QuXiao_03495"), true);
                            if (result == true)
                            {
                                para.mirrorFlag = MirrorFlag.Cotinue;
                            }
                            else if (result == false)
                            {
                                para.mirrorFlag = MirrorFlag.FirstRun;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            para.mirrorFlag = MirrorFlag.FirstRun;
                        }
                    }
                }
                else if (para.mirrorType == MirrorType.E01)
                {
                    para.mirrorFlag = MirrorFlag.FirstRun;
                }
                // The log is written only after the continue decision, because saving replaces the
                // log just compared. If the run is interrupted the file stays on disk, and the
                // next start loads it.
                if (para.mirrorType == MirrorType.DD)
                {
                    DeviceManagerInfo info = new DeviceManagerInfo();
                    info.BeginTime = DateTime.Now.ToString();
                    info.Key = DeviceManagerInfo.GetKey(DeviceInfo.Convert(device));
                    info.MirrorPath = para.mirrorPath;
                    if (IsDDMirror)
                        info.MirrorType = "DD";
                    if (IsE01Mirror)
                        info.MirrorType = "E01";
                    // Else-if chain, so only one verify name is recorded, checked in the order
                    // MD5, SHA1, SHA2.
                    if (IsMD5Verify)
                    {
                        info.VerifyType = "MD5";
                    }
                    else if (IsSha1Verify)
                    {
                        info.VerifyType = "SHA1";
                    }
                    else if (IsSha2Verify)
                    {
                        info.VerifyType = "SHA2";
                    }
                    if (type == MfDriveActionType.Left)
                        info.Save(log_left_path);
                    else
                        info.Save(log_right_path);
                }
                else
                {
                    // An E01 run discards any DD resume log for its side.
                    if (type == MfDriveActionType.Left)
                        DeviceManagerInfo.Delete(log_left_path);
                    else
                        DeviceManagerInfo.Delete(log_right_path);
                }

                // Progress arrives through _ProgressAdvance and the end of the run through
                // _ProgressCompleted, both attached to Dsr above.
                MFDeviceManager.Mirror(para, Dsr);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception while preparing or starting becomes an Error event carrying it,
                // and Execute returns false, so _DoStarCommand leaves the buttons unchanged.
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                args.Error = ex;
                Error(args);
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a log exists and matches the device key, the target path with its
        /// backslash, the selected mirror type and the name of each selected verify flag. When no
        /// verify flag is selected, the log's VerifyType is ignored. Example: a log with MirrorType
        /// "DD" and VerifyType "MD5", checked against DD with SHA1 selected, passes the type check
        /// and fails at the SHA1 test, returning false.
        /// </summary>
        public bool _IsUiArgsEqulas(DeviceManagerInfo info, Device device)
        {
            if (info != null)
            {
                if (!info.Key.Equals(DeviceManagerInfo.GetKey(DeviceInfo.Convert(device))))
                {
                    return false;
                }
                if (!(this.Target.Name + "\\").Equals(info.MirrorPath))
                {
                    return false;
                }
                if (this.IsDDMirror)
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
                if (IsMD5Verify && !"MD5".Equals(info.VerifyType))
                {
                    return false;
                }
                if (this.IsSha1Verify)
                {
                    if (!"SHA1".Equals(info.VerifyType))
                    {
                        return false;
                    }
                }
                if (this.IsSha2Verify)
                {
                    if (!"SHA2".Equals(info.VerifyType))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取要镜像的磁盘信息
        /// </summary>
        /// <returns></returns>
        protected virtual List<Disk> _GetDiskInfo()
        {
            // Subclasses override this to supply the disks; Execute uses only the first entry.
            return null;
        }

        /// <summary>
        /// 执行结束
        /// </summary>
        protected override void _ProgressCompleted()
        {
            DorrevexPageEventArgs args = null;

            // Runs when the notifier reports completion: start and continue become available again
            // and pause is disabled.
            IsStarButtonEnabled = true;
            IsContinueButtonEnabled = true;
            IsPauseButtonEnabled = false;

            args = new DorrevexPageEventArgs();
            args.View = base.View;
            if (Dsr.IsSuccess)
            {
                ProgressMessage = Dsr.Message;
                ProgressValue = 100;
                // On success the side's resume log is deleted because nothing remains to continue.
                // On failure it is left in place, so the next DD start can offer to continue.
                if (GetDriveActionType() == MfDriveActionType.Left)
                {
                    DeviceManagerInfo.Delete(log_left_path);
                }
                else
                {
                    DeviceManagerInfo.Delete(log_right_path);
                }
                // Blocks the calling thread for one second after the 100% progress is set, before
                // Completed is raised.
                Thread.Sleep(1000);
                args.BehaviorType = DriveMirrorBehavior.Success;
                this.Completed(args);
            }
            else
            {
                args.BehaviorType = DriveMirrorBehavior.Failure;
                this.Completed(args);
            }
        }

        static DriveMirrorViewModel()
        {
            // The per-side log paths sit in the application base directory and are fixed before
            // any instance exists; Execute and _ProgressCompleted pick one by drive action type.
            log_left_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mf_mirror_log_left.log");
            log_right_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mf_mirror_log_right.log");
        }
    }
}
