/*
 * Runs a memory mirror through a bound page: the user picks a save path, Star hands a new
 * DefaultSyncResult to Case.DoMemoryMirror, and that object's advance and completion callbacks
 * update the progress properties and show the outcome. Stop asks Case to stop the same result
 * object on a thread-pool thread while the loading indicator shows, and Exit stops a running
 * mirror and then raises Completed with Cancel. The dsr field and IsOperating are the shared
 * state, so Star must run before Stop, which passes dsr to Case.Stop.
 */
using System;
using System.IO;

using DORREVEX.XDD.Control;
using System.Utility;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using System.Wpf.Control;
using DORREVEX.DF.FoundationService.Localization;
using System.Threading;
using System.Diagnostics;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Utility.Toolkit;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class MemoryMirrorViewModel : DFPageViewModelBase
    {
        #region properties
        /// <summary>
        /// Result object of the current run, replaced on every Star; both callbacks read Message,
        /// Percent and IsSuccess from it.
        /// </summary>
        DefaultSyncResult dsr = null;

        string _MirrorPath = null;
        public string MirrorPath
        {
            set
            {
                this._MirrorPath = value;
                this.OnPropertyChanged("MirrorPath");
            }
            get { return _MirrorPath; }
        }

        double _ProgressValue = 0;
        public double ProgressValue
        {
            set
            {
                this._ProgressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
            get { return this._ProgressValue; }
        }

        /// <summary>
        /// Max defaults to 100, so the percentage from dsr.Percent maps straight onto the bar and
        /// completion sets the value to 100.
        /// </summary>
        double _ProgressMaxValue = 100;
        public double ProgressMaxValue
        {
            set
            {
                this._ProgressMaxValue = value;
                this.OnPropertyChanged("ProgressMaxValue");
            }
            get { return this._ProgressMaxValue; }
        }

        string _ProgressMessage;
        public string ProgressMessage
        {
            set
            {
                this._ProgressMessage = value;
                this.OnPropertyChanged("ProgressMessage");
            }
            get { return this._ProgressMessage; }
        }

        public RelayCommand SelectMirrorPathCommand { set; get; }
        void _DoSelectMirrorPathCommand() {
            string path = null;
            // Suggested name is a localized prefix, a 14-digit yyyyMMddHHmmss timestamp and the
            // .mm extension; if the dialog returns false the previous MirrorPath is kept.
            if (ResourceBrowser.SaveFileDialog(ref path, Language.Get("LANGKEY_NeiCunJingXiang_03444") + DateTime.Now.ToString("yyyyMMddHHmmss") + ".mm", null))
            {
                this.MirrorPath = path;
            }
        }


        /// <summary>
        /// Returns true to allow closing; while a mirror runs, closing is allowed only if the user
        /// confirms, and this method does not stop the mirror itself.
        /// </summary>
        public override bool CloseingWindow() {
            if (this.IsOperating) {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiZhiXingNeiCunJingXiang_03445"), Language.Get("LANGKEY_Shi_03446"), Language.Get("LANGKEY_Fou_03447"), true)) {
                    return true;
                }
                return false;
            }
            return true;
        }

        #region 各种行为处理
        /// <summary>
        /// 处理镜像完成行为
        /// </summary>
        protected void _MemoryMirrorCompleted()
        {
            DorrevexPageEventArgs args;
            this.ProgressMessage = this.dsr.Message;
            this.ProgressValue = 100;
            // Blocks whichever thread raised OnCompleted for one second after the bar is set to
            // 100, before any dialog appears.
            Thread.Sleep(1000);

            args = new DorrevexPageEventArgs();
            args.BehaviorType = MemoryMirrorBehavior.Success;
            args.View = this.View;
            // Cleared before the dialogs, so closing the window while they are open no longer asks
            // for confirmation.
            this.IsOperating = false;

            // Only a successful run raises Completed; a failed run shows a notice and leaves the
            // page open.
            if (this.dsr.IsSuccess)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_NeiCunJingXiangChengGong_03449"), Language.Get("LANGKEY_ChaKan_03450"), Language.Get("LANGKEY_GuanBi_03451"), true))
                {
                    // Opens the folder that contains the mirror file, not the file itself.
                    Process.Start("explorer.exe", Path.GetDirectoryName(this.MirrorPath));
                }
                this.Completed(args);
            }
            else
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_NeiCunJingXiangTingZhi_03448"), true, true);
            }
        }

        /// <summary>
        /// 处理镜像进度推送
        /// </summary>
        protected void _MemoryMirrorAdvance(double work, string message)
        {
            // The work and message arguments are ignored; progress is read from dsr instead.
            this.ProgressValue = dsr.Percent;
            this.ProgressMessage = dsr.Message;
            return;
        }
        #endregion


        /// <summary>
        /// 执行内存镜像
        /// </summary>
        public bool Star()
        {
            if (this.MirrorPath.IsNullOrEmptyOrWhiteSpace())
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeJingXiangWenJianBaoC_03452"), true, true);
                return false;
            }

            this.IsOperating = true;
            dsr = new DefaultSyncResult();
            // Handlers are attached before DoMemoryMirror starts so no early progress is missed;
            // completion is a single assigned delegate, not an added handler.
            dsr.OnAdvance += new AdvanceEventHandler(this._MemoryMirrorAdvance);
            dsr.OnCompleted = new Action(this._MemoryMirrorCompleted);
            Case.DoMemoryMirror(this.MirrorPath, this.dsr);
            return true;
        }

        /// <summary>
        /// 中断镜像操作
        /// </summary>
        public bool Stop()
        {
            try
            {
                this.IsShowLoading = true;
                // Returns whether the work item was queued; the loading indicator is cleared only
                // when ThreadFunctionBody finishes Case.Stop.
                return ThreadPool.QueueUserWorkItem(new WaitCallback(this.ThreadFunctionBody));
            }
            catch (Exception exp)
            {
                // On failure the error is logged and raised through Error, and the method still
                // returns true.
                LogHelper.Error("", exp);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = exp;
                this.Error(args);
            }
            return true;
        }

        public bool Exit() {
            if (this.IsOperating)
            {
                // Stop only queues the work, so Completed with Cancel below is raised before
                // Case.Stop has finished.
                this.Stop();
                this.IsOperating = false;
            }
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.View = this.View;
            args.BehaviorType = MemoryMirrorBehavior.Cancel;

            this.Completed(args);
            return true;
        }

        private void ThreadFunctionBody(object o) {
             this.Case.Stop(this.dsr);
             this.IsShowLoading = false;
        }
        #endregion
    }
}
