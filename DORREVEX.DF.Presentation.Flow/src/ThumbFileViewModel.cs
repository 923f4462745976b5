/*
 * Drives a page that runs Case.ThumbFileAnalysis asynchronously. Star creates a fresh
 * DefaultAsynNotify, wires its completion callback and adds the returned node to
 * ThumbsAnalyzeResultTree. When the work ends, the callback either updates node counts and raises
 * Completed with an Enter behaviour, or raises Error. Stop and Exit clear IsOperating first, which
 * is what lets the callback tell a user stop apart from a failure. CloseingWindow asks the user
 * before stopping a running analysis.
 */
using System;

using DORREVEX.DF.Domain;
using System.Wpf.Router;
using System.Wpf.Control;

using DORREVEX.Presentation.Core.Control;

using DORREVEX.DF.FoundationService.Localization;

using DORREVEX.DF.FoundationService.DisplayNameFormat;

using System.Wpf.App;
using DORREVEX.XDD.Control;


using System.Threading;
using DORREVEX.DF.FoundationService;

using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ThumbFileViewModel : DFPageViewModelBase 
    {
        /// <summary>
        /// Backs IsAllChecked, which Star passes to Case.ThumbFileAnalysis as its first argument.
        /// It stays false until the setter is called.
        /// </summary>
        private bool _IsAllChecked = false;

        /// <summary>
        /// Holds the notifier of the latest run. Every Star replaces it, and the completion
        /// callback, Stop and the error path all read it.
        /// </summary>
        private DefaultAsynNotify _Dsr;

        /// <summary>
        /// 是否全部选择
        /// </summary>
        public bool IsAllChecked
        {
            get { return _IsAllChecked; }
            set 
            {
                _IsAllChecked = value;
                this.OnPropertyChanged("IsAllChecked");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns></returns>
        public override bool CloseingWindow()
        {
            // With nothing running, the window may close without a prompt. Otherwise the user's
            // answer decides: yes stops the run and lets the window close, no keeps it open.
            if (this.IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingSuoLueTuThumbWe_03741"),
                Language.Get("LANGKEY_Shi_03742"),
                Language.Get("LANGKEY_Fou_03743"), true))  //是否需要中止操作
                {
                    // Stop's result is not checked, so the window closes even when stopping raised
                    // an Error event.
                    this.Stop();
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
        /// 异步调用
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
        /// 开始
        /// </summary>
        /// <returns></returns>
        public bool Star()
        {
            try
            {
                // A new notifier is made for each run, and OnCompleted is set before
                // ThumbFileAnalysis is called so the completion reaches the callback.
                Dsr = new DefaultAsynNotify();

                // 通知
                Dsr.OnCompleted = () => 
                {
      
                    this._SelectThumbFileAnalyzeModifiedCompleted();
                };
                DFTreeNode result = this.Case.ThumbFileAnalysis(this.IsAllChecked,
                    this.Case.FileSystemTree as FileX, Dsr);


                // The returned node is appended, so each successful Star adds one more node to
                // ThumbsAnalyzeResultTree.Nodes.
                this.Case.ThumbsAnalyzeResultTree.Nodes.Add(result);

                // IsAlreadyOperating is set only here and never cleared in this class; IsOperating
                // is the flag that Stop, Exit and the callback clear.
                this.IsAlreadyOperating = true;
                IsOperating = true;
                return true;
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs P = new DorrevexPageEventArgs()
                {
                    BehaviorType = ThumbFileBehavior.Error,
                    Error = ex,
                };
                this.Error(P);
                return false;
            }
        }


        /// <summary>
        /// 开始检查完成
        /// </summary>
        protected void _SelectThumbFileAnalyzeModifiedCompleted()
        {

            DorrevexPageEventArgs p = null;

            // A stopped or failed run clears IsOperating and stays on the page; a failed one is
            // reported through Error, and only a successful one moves on.
            if (this.Dsr != null && Dsr.IsSuccess)
            {
                // 更新检查节点
                this.Case.ThumbsAnalyzeResultTree.SetNodeCount();

                // Blocks the thread running OnCompleted for one second, after the counts are
                // updated and before Completed is raised.
                Thread.Sleep(1000);
                p = new DorrevexPageEventArgs();
                p.BehaviorType = ThumbFileBehavior.Enter;
                p.View = this.View;
                p.IsAlreadyOperating = this.IsAlreadyOperating;

                this.IsOperating = false;

                this.Completed(p);
            }
            else if (this.IsOperating)
            {
                // Stop already cleared IsOperating, so only a run that was still going has failed.
                this.IsOperating = false;
                p = new DorrevexPageEventArgs()
                {
                    BehaviorType = ThumbFileBehavior.Error,
                    View = this.View,
                    ErrorMessage = this.Dsr.Message,
                };
                this.Error(p);
            }

        }

        /// <summary>
        /// 停止浏览
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // IsOperating is cleared before Case.Stop, so an unsuccessful completion that arrives
            // after this point raises no Error.
            this.IsOperating = false;
            try
            {
                Case.Stop(Dsr);
                return true;
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs P = new DorrevexPageEventArgs()
                {
                    BehaviorType = ThumbFileBehavior.Error,
                    View = this.View,
                    Error = ex,
                };
                this.Error(P);
                return false;
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            this.IsOperating = false;
            try
            {
                // Leaving reports the same Enter behaviour as a successful run, and
                // IsAlreadyOperating tells whether Star ever got past starting on this view model.
                DorrevexPageEventArgs p = new DorrevexPageEventArgs();
                p.BehaviorType = ThumbFileBehavior.Enter;
                p.View = this.View;
                p.IsAlreadyOperating = this.IsAlreadyOperating;
                this.Completed(p);
                return true;
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs P = new DorrevexPageEventArgs()
                {
                    BehaviorType = ThumbFileBehavior.Error,
                    View = this.View,
                    Error = ex,
                };
                this.Error(P);
                return false;
            }
        }

    }
}
