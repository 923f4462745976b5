/*
 * Drives a page where the user ticks devices in ItemsSource and starts a sector-based partition
 * search for them. Star builds one FindLostPartitionPara per checked device and hands the list,
 * together with a new DefaultAsynNotify, to Case.GetLostPartitions, then marks the page as
 * operating. When that notify fires OnCompleted, _SecretDocumentAnalysisCompleted clears the
 * operating flag and raises Completed with Success or Filed. Stop shows a loading message and
 * moves the Case.Stop call onto a thread-pool thread. CloseingWindow asks the user to confirm
 * before closing while a search is running, and Exit leaves the page with behavior None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddDeviceLocalRefreshViewModel : DFPageViewModelBase
    {
        #region field

        private AddDeviceViewModel _AddDeviceViewModel;
        private List<DeviceInfo> _ItemsSource;
        /// <summary>
        /// Replaced on each pass through Star; StopCase and the completion handler both read
        /// whichever instance is current at that moment.
        /// </summary>
        private IAsynNotify _AsynNotify;

        #endregion

        #region property

        public AddDeviceViewModel AddDeviceViewModel
        {
            get { return _AddDeviceViewModel; }
            set { _AddDeviceViewModel = value; }
        }

        public List<DeviceInfo> ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                // Only reassigning the list raises the change notification; changing items inside
                // the existing list does not.
                _ItemsSource = value;
                OnPropertyChanged("ItemsSource");
            }
        }
        #endregion
        #region public
        /// <summary>
        /// Returning true lets the window close and false keeps it open; an idle page always closes
        /// without a prompt.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (base.IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiSaoMiaoDiuShiShanQuRuG_03045"), (string)Language.Get("LANGKEY_Shi_03046"), (string)Language.Get("LANGKEY_Fou_03047"), true))
                {
                    //停止并关闭页面
                    Stop();
                    // Closing is allowed at once even though Stop only queues the stop work, so
                    // the search may still be winding down.
                    return true;
                }
                else
                {
                    return false;//取消此次关闭
                }
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 启动分区搜索
        /// </summary>
        /// <returns></returns>
        public bool Star()
        {
            try
            {
                // A null list or one with no checked device shows an info message and returns
                // false without creating a notify or starting anything.
                if (ItemsSource == null || ItemsSource.All(p => p.Checked == false))
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingZhiShaoXuanZeYiGeSheBei_03048"), true, true);
                    return false;
                }
                // The callback is attached before GetLostPartitions is called, so a completion
                // signalled during that call still reaches the handler.
                this.AsynNotify = new DefaultAsynNotify();
                AsynNotify.OnCompleted = _SecretDocumentAnalysisCompleted;
                List<FindLostPartitionPara> paras = new List<FindLostPartitionPara>();
                FindLostPartitionPara para = null;
                foreach (DeviceInfo deviceInfo in this.ItemsSource)
                {
                    // Unchecked devices are skipped, so with three devices and two ticked, paras
                    // ends up with two entries.
                    if (deviceInfo.Checked == true)
                    {
                        para = new FindLostPartitionPara();
                    }
                    else
                    {
                        continue;
                    }
                    // Data must hold a Disk, otherwise the cast throws and the catch below reports
                    // it through Error.
                    para.SourceDisk = (Disk)deviceInfo.Data;
                    para.StartSecetor = deviceInfo.StarSection;
                    // The FindType value is converted to int and then to uint to give the interval
                    // in sectors.
                    para.IntervalSector = (uint)(int)deviceInfo.FindType.Value;
                    paras.Add(para);
                }
                //分区恢复服务
                Case.GetLostPartitions(paras, AsynNotify);

                WindowShotHelper.RecordShotLog(Window.GetWindow(View), Language.Get("LANGKEY_AnZhaoShanQuHuoQuDiuShiFenQuJi_03049"), "");
                // Set only after GetLostPartitions returns without throwing, so a failed start
                // never leaves CloseingWindow prompting.
                base.IsOperating = true;
                return true;
            }
            catch (Exception ex)
            {
                // Every failure logs the exception, raises Error with the view and the exception,
                // and returns false.
                LogHelper.Error("", ex);
                DorrevexPageEventArgs dorrevexPageEvent = new DorrevexPageEventArgs();
                dorrevexPageEvent.View = base.View;
                dorrevexPageEvent.Error = ex;
                base.Error(dorrevexPageEvent);
                return false;
            }
        }
        /// <summary>
        /// 停止扫描
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            try
            {

                // The loading text and indicator are shown before the work is queued; StopCase
                // hides the indicator again.
                this.LoadingContent = Language.Get("LANGKEY_ZhengZaiNuLiTingZhiQingShaoDen_03050");
                this.IsShowLoading = true;
                // Stopping runs on a pool thread so the calling thread is not blocked, and true
                // comes back before the stop has finished.
                ThreadPool.QueueUserWorkItem(StopCase);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs dorrevexPageEvent = new DorrevexPageEventArgs();
                dorrevexPageEvent.View = base.View;
                dorrevexPageEvent.Error = ex;
                base.Error(dorrevexPageEvent);
                return false;
            }
        }

        /// <summary>
        /// 退出过程
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            try
            {

                DorrevexPageEventArgs dorrevexPageEvent = new DorrevexPageEventArgs();
                dorrevexPageEvent.View = base.View;
                // Exit does not stop a running search; it only reports completion with behavior
                // None.
                dorrevexPageEvent.BehaviorType = AddDeviceLocalRefreshBehavior.None;

                base.Completed(dorrevexPageEvent);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs dorrevexPageEvent = new DorrevexPageEventArgs();
                dorrevexPageEvent.View = base.View;
                dorrevexPageEvent.Error = ex;
                base.Error(dorrevexPageEvent);
                return false;
            }
        }
        #endregion
        #region private

        public IAsynNotify AsynNotify
        {
            get { return _AsynNotify; }
            set
            {
                _AsynNotify = value;
                OnPropertyChanged("AsynNotify");
            }
        }

        /// <summary>
        /// 分区寻找结束后调用
        /// </summary>
        protected void _SecretDocumentAnalysisCompleted()
        {
            DorrevexPageEventArgs e = null;
            // IsSuccess picks the behavior, and IsOperating is cleared in both cases before
            // Completed is raised.
            if (AsynNotify.IsSuccess)
            {
                e = new DorrevexPageEventArgs();
                e.BehaviorType = AddDeviceLocalRefreshBehavior.Success;
            }
            else
            {
                e = new DorrevexPageEventArgs();
                e.BehaviorType = AddDeviceLocalRefreshBehavior.Filed;
            }
            e.View = this.View;
            this.IsOperating = false;
            base.Completed(e);
        }
        #endregion

        private void StopCase(object o)
        {
            // Passes the same notify that Star gave to GetLostPartitions, then hides the loading
            // indicator once Case.Stop returns.
            this.Case.Stop(AsynNotify);
            this.IsShowLoading = false;
        }
    }
}
