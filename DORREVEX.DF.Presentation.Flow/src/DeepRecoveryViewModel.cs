/*
 * Runs a deep recovery scan over the selected devices and reports its outcome to the page flow.
 * Star turns the checked device tree into scan models and passes them to the case with a new
 * DefaultAsynNotify, whose completion callback reports success. Stop cancels the scan through the
 * same notifier on a pool thread. CloseingWindow asks for confirmation while a scan is running,
 * and Exit reports completion directly. IsOperating is shared state: Star sets it, and completion,
 * Stop and Exit clear it.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Windows;
using DORREVEX.DF.DeviceService;
using DORREVEX.XDD.ForensicService;
using DORREVEX.DF.FoundationService.Properties;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 深度恢复
    /// </summary>
    public partial class DeepRecoveryViewModel : DFPageViewModelBase
    {
        private IEnumerable<DeviceInfo> _DeviceItems;
        /// <summary>
        /// 选择的设备数据
        /// </summary>
        public IEnumerable<DeviceInfo> DeviceItems
        {
            get
            {
                return _DeviceItems;
            }
            set
            {
                _DeviceItems = value;
                // Raises the change notification so the bound view picks up the new device list.
                this.OnPropertyChanged("DeviceItems");
            }
        }

        /// <summary>
        /// 是否允许关闭窗口
        /// </summary>
        /// <returns>是否允许关闭</returns>
        public override bool CloseingWindow()
        {
            // While a scan runs, the window may close only if the user answers yes; that answer
            // stops the scan first, and a no vetoes the close.
            if (IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingShenDuHuiFuRuGu_03000"), Language.Get("LANGKEY_Shi_03001"), Language.Get("LANGKEY_Fou_03002"), true))
                {
                    Stop();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each Star call replaces this notifier; Stop hands the same instance to Case.Stop so that
        /// it targets the running scan.
        /// </summary>
        private DefaultAsynNotify dsr;
        public DefaultAsynNotify Dsr
        {
            get
            {
                return dsr;
            }
            set
            {
                dsr = value;
                this.OnPropertyChanged("Dsr");
            }
        }

        /// <summary>
        /// 深度恢复全部完成
        /// </summary>
        protected void _DeepRecoveryCompleted()
        {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs
                {
                    BehaviorType = DeepRecoveryBehavior.Success
                };
                // The completion args are marked Success and already-operating, then there is a
                // one-second pause before IsOperating is cleared and Completed fires.
                Thread.Sleep(1000);
                args.IsAlreadyOperating = true;
                args.View = this.View;
                IsOperating = false;
                this.Completed(args);
        }

        /// <summary>
        /// 开始恢复
        /// </summary>
        public bool Star()
        {
            try
            {
                // The check runs before UpdateEx, so UpdateEx still runs when nothing is checked
                // and the method returns false.
                bool bCheck = DeviceItems.AnyEx(p => p.Items, p => p.Checked == true);
                DeviceInfo.UpdateEx(DeviceItems);

                if (!bCheck)
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeZhiShaoYiGeSheBeiHuo_03003"), true, true);
                    return false;
                }
                // The flag and a fresh notifier are set before the scan starts so that
                // CloseingWindow and Stop see an active run.
                IsOperating = true;
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _DeepRecoveryCompleted;

                // Each top-level device becomes one model, with its child items as Nodes, and
                // unchecked entries are included along with their Checked flag. For example, two
                // devices, one with three partitions, give ds two entries, and the first holds
                // three nodes.
                List<DeepScanModel> ds = new List<DeepScanModel>();
                foreach (DeviceInfo deviceInfo in DeviceItems)
                {
                    DeepScanModel m = new DeepScanModel();
                    m.Checked = deviceInfo.Checked;
                    // Data must hold a Device; a failed cast is caught below, logged, and makes
                    // Star return false.
                    m.Device = (Device)deviceInfo.Data;
                    m.FileSystemType = DeviceInfo.GetFileSystemType(deviceInfo.FileSystem);
                    if (deviceInfo.Items != null)
                    {
                        foreach (var item in deviceInfo.Items)
                        {
                            DeepScanModel mc;
                            mc = new DeepScanModel();
                            mc.Checked = item.Checked;
                            mc.Device = (Device)item.Data;
                            mc.FileSystemType = DeviceInfo.GetFileSystemType(item.FileSystem);
                            m.Nodes.Add(mc);
                        }
                    }
                    ds.Add(m);
                }
                this.Case.DeeepScan(this.Case, ds, Dsr);
                WindowShotHelper.RecordShotLog(Window.GetWindow(this.View), Language.Get("LANGKEY_ShenDuSaoMiaoJieMianSheZhi_03004"));
                return true;
            }

            catch (Exception ex)
            {
                LogHelper.Error(Language.Get("LANGKEY_ShenDuHuiFuQiDongShiBai_03005"), ex);
                return false;
            }

        }

        /// <summary>
        /// 终止任务
        /// </summary>
        public void Stop()
        {
            try
            {
                // The loading indicator shows at once, while IsOperating is cleared and Case.Stop
                // is called later on a thread pool thread.
                this.IsShowLoading = true;

                ThreadPool.QueueUserWorkItem(o =>
                {
                    IsOperating = false;
                    this.Case.Stop(Dsr);
                });
            }
            catch (Exception e)
            {
                // Only exceptions raised while queuing the work reach this handler; those thrown
                // inside the queued lambda do not.
                LogHelper.Error("", e);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = e;
                this.Error(args);
            }
        }

        public void Exit()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            // Records whether a scan was still running at exit before the flag is cleared.
            args.IsAlreadyOperating = IsOperating;

            args.View = this.View;
            IsOperating = false;
            this.Completed(args);
        }
    }
}
