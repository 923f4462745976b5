/*
 * Runs a case's timeline analysis asynchronously and reports its outcome to the page through the
 * base Completed and Error calls. Star creates a fresh DefaultAsynNotify, wires the completion
 * callback and starts the analysis. The callback clears IsOperating and reports Success. Stop and
 * CloseingWindow act on the notifier from the latest Star call.
 */
using System;
using DORREVEX.Presentation.Core;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using System.Wpf.Control;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 时间线ViewModel
    /// </summary>
    public class TimeLineViewModel : DFPageViewModelBase
    {
        public TimeLineViewModel(Case _case)
            : base(_case)
        {
        }

        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set
            {
                _Dsr = value;
                // Raising the change lets bindings follow the new notifier created by each Star
                // call.
                base.OnPropertyChanged("Dsr");
            }
        }
        protected DefaultAsynNotify _Dsr;

        /// <summary>
        /// 关闭程序
        /// </summary>
        /// <returns></returns>
        public override bool CloseingWindow()
        {
            // While an analysis runs, closing needs the user's confirmation. Yes stops the
            // analysis and allows the close; no keeps the window open.
            if (IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingShiJianFenXiRuG_03749"), Language.Get("LANGKEY_Shi_03750"), Language.Get("LANGKEY_Fou_03751"), true))
                {
                    // The result of Stop is not checked, so the window closes even when stopping
                    // reported an error.
                    Stop();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public bool Star()
        {
            try
            {
                Dsr = new DefaultAsynNotify();
                // The callback is attached before the analysis call, so completion signalled
                // during or right after that call reaches _TimeLineAnalysisCompleted.
                Dsr.OnCompleted = _TimeLineAnalysisCompleted;
                TimeLineArgs args = new TimeLineArgs();
                Case.TimeLineAnalysis(Case, args, Dsr);
                // The flag is set only if TimeLineAnalysis returned without throwing. On an
                // exception it stays as it was, and the error goes to the page's Error handler.
                IsOperating = true;
                Messenger.Default.Send(new TimeLineRefreshMessage());//刷新视图
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = base.View;
                args.Error = ex;
                Error(args);
                return false;
            }
            return true;
        }

        public bool Stop()
        {
            try
            {
                // The notifier passed here identifies the run to stop, namely the one from the
                // latest Star call.
                Case.Stop(Dsr);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = base.View;
                args.Error = ex;
                base.Error(args);
                return false;
            }
        }

        public bool Exit()
        {
            try
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                // Exit reports completion with Filed, while a finished analysis reports Success,
                // so Completed handlers tell the two apart by BehaviorType.
                args.BehaviorType = TimeLineBehavior.Filed;
                base.Completed(args);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                args.Error = ex;
                base.Error(args);
                return false;
            }
        }


        /// <summary>
        /// 时间线分析完成后的相关处理
        /// </summary>
        protected void _TimeLineAnalysisCompleted()
        {
            DorrevexPageEventArgs Args = new DorrevexPageEventArgs();
            Args.View = View;
            Args.BehaviorType = TimeLineBehavior.Success;
            // The flag is cleared before Completed is raised, so handlers and a later
            // CloseingWindow see no running analysis.
            IsOperating = false;
            base.Completed(Args);
        }
    }
}
