/*
 * Runs a suspicious-file analysis on the case and reports its outcome to the page flow. Star
 * creates a fresh DefaultAsynNotify, attaches the completion handler and starts the analysis. On
 * success, that handler refreshes the node counts and raises Completed with the Enter behavior.
 * Stop cancels through the same notifier, Exit reports completion without waiting, and
 * CloseingWindow asks the user before closing during a run. Exceptions become Error events
 * carrying FileSuspiciousBehavior.Error.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 扩展名伪装识别
    /// </summary>
    public class FileSuspiciousViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// Its negation is passed to SuspiciousFileAnalysis at start, so changing it later has no
        /// effect on a run already started.
        /// </summary>
        private bool _IsAllChecked;

        /// <summary>
        /// Replaced on every Star; the completion handler and Stop both read it.
        /// </summary>
        private DefaultAsynNotify _Dsr;

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsAllChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _IsAllChecked = value;
                OnPropertyChanged("IsAllChecked");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CloseingWindow()
        {
            // When no run is active the window may close at once.
            if (IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingKeYiWenJianFenX_03381"),
                    Language.Get("LANGKEY_Shi_03382"), Language.Get("LANGKEY_Fou_03383"), true))
                {
                    // Confirming stops the run before allowing the close; declining returns false
                    // and keeps the window open.
                    Stop();
                    return true;
                }
                return false;
            }
            return true;
        }

        public DefaultAsynNotify Dsr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Dsr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Dsr = value; OnPropertyChanged("Dsr"); }
        }


        /// <summary>
        /// 启动
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Star()
        {
            try
            {
                // A new notifier per start means the completion check reads this run's result
                // rather than an earlier one.
                Dsr = new DefaultAsynNotify();
                // Attached before the analysis starts, so the notifier already has its handler
                // when the analysis receives it.
                Dsr.OnCompleted = new Action(_SelectFileExtensionModifiedCompleted);
                //启动
                Case.SuspiciousFileAnalysis(!IsAllChecked, Dsr);
                // Reached only if SuspiciousFileAnalysis returns normally; on an exception both
                // flags keep their old values and false is returned.
                IsAlreadyOperating = true;
                IsOperating = true;
                return true;
            }
            catch (System.Exception ex)
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.BehaviorType = FileSuspiciousBehavior.Error;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }

        /// <summary>
        /// 扩展名修改完成
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void _SelectFileExtensionModifiedCompleted()
        {
            // When IsSuccess is false, nothing is reported and IsOperating stays as it was.
            if (Dsr != null && Dsr.IsSuccess)
            {
                //刷新节点
                Case.FileExtensionModifdTree.SetNodeCount();
                // Blocks the calling thread for one second after the counts are refreshed, before
                // completion is reported.
                System.Threading.Thread.Sleep(1000);

                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.BehaviorType = FileSuspiciousBehavior.Enter;
                args.View = this.View;
                args.IsAlreadyOperating = IsAlreadyOperating;
                //操作完成
                IsOperating = false;
                Completed(args);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Stop()
        {
            // Cleared before the cancel call, so the page counts as idle even if Case.Stop throws.
            IsOperating = false;
            try
            {
                //取消任务Dsr
                Case.Stop(Dsr);
                return true;
            }
            catch (System.Exception ex)
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.BehaviorType = FileSuspiciousBehavior.Error;
                args.View = this.View;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }
        /// <summary>
        /// 退出操作
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Exit()
        {
            IsOperating = false;
            try
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                // Reports the same Enter result as a successful run, but skips the node-count
                // refresh and the wait; IsAlreadyOperating tells the receiver whether Star ever
                // succeeded.
                args.BehaviorType = FileSuspiciousBehavior.Enter;
                args.View = this.View;
                args.IsAlreadyOperating = IsAlreadyOperating;
                Completed(args);
                return true;
            }
            catch (System.Exception ex)
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.BehaviorType = FileSuspiciousBehavior.Error;
                args.View = this.View;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }
    }
} 
