/*
 * Runs one MFT analysis from the page. The user picks a file, Star creates a fresh async notifier
 * and passes it with the path to the case, and completion or exit reports back through Completed,
 * while failures go through Error. Star creates the notifier in Dsr, and Stop later passes it to
 * Case.Stop. While IsOperating is set, the window closes only if the user agrees to stop the run.
 */
using System;
using System.Threading;
using DORREVEX.Presentation.Core;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileAccessAnalysisViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// 关闭正在进行的操作，如果不能关闭则返回false，针对部分用户控件
        /// </summary>
        /// <returns></returns>
        public override bool CloseingWindow()
        {
            // With no run in progress, the window may always close; returning false below blocks
            // the close.
            if (IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingMFTWenDangFenXi_03514"), Language.Get("LANGKEY_Shi_03515"), Language.Get("LANGKEY_Fou_03516"), true))
                {
                    // Stop only queues the cancellation, so the close goes ahead without waiting
                    // for the run to end.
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
        /// 开始分析
        /// </summary>
        public bool Star()
        {            
            try
            {
                // An empty or whitespace-only path is rejected before any notifier is created, so
                // the previous Dsr stays as it was.
                if (string.IsNullOrWhiteSpace(SelectPath))
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeYaoFenXiDeWenDang_03517"), true, true);
                    return false;
                }
                // Each run gets its own notifier, and Stop passes whatever Dsr holds at that
                // moment to Case.Stop.
                Dsr = new DefaultAsynNotify();
                // The callback is attached before DoMftFile starts, so the run has its completion
                // handler from the outset.
                Dsr.OnCompleted = _SecretDocumentAnalysisCompleted;
                Case.DoMftFile(SelectPath, Dsr);
                return true;
            }
            catch (Exception ex)
            {
                // Start-up exceptions are logged and raised to the page as an Error holding the
                // view and the exception, and Star returns false.
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }

        /// <summary>
        /// 终止操作
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            try
            {
                // The loading indicator is turned on here, and nothing in this method turns it
                // off.
                IsShowLoading = true;
                // Case.Stop runs on a thread-pool thread so the caller is not blocked. True is
                // returned as soon as the work is queued, and the lambda reads Dsr when it runs.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    Case.Stop(Dsr);
                });
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }
        /// <summary>
        /// 退出操作
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            try
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                // None marks a user exit, as opposed to the Success behaviour sent when the
                // analysis finishes.
                args.BehaviorType = FileAccessAnalysisBehavior.None;
                IsOperating = false;
                Completed(args);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = View;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }

        /// <summary>
        /// 要分析文件所在路径
        /// </summary>
        public string SelectPath
        {
            get
            {
                return _SelectPath;
            }
            set
            {
                _SelectPath = value;
                OnPropertyChanged("SelectPath");
            }
        }

        /// <summary>
        /// 异步对象
        /// </summary>
        public DefaultAsynNotify Dsr
        {
            get
            {
                return _Dsr;
            }
            set
            {
                _Dsr = value;
                OnPropertyChanged("Dsr");
            }
        }
        /// <summary>
        /// 分析任务完成后的回调
        /// </summary>
        protected void _SecretDocumentAnalysisCompleted()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.View = View;
            // Runs through Dsr.OnCompleted, which Star sets; it clears IsOperating and reports
            // Success to the page.
            args.BehaviorType = FileAccessAnalysisBehavior.Success;
            IsOperating = false;
            Completed(args);
        }
        /// <summary>
        /// 选择路径命令
        /// </summary>
        public RelayCommand SelectPathCommand
        {
            get
            {
                return _SelectPath_Command;
            }
            set
            {
                _SelectPath_Command = value;
            }
        }

        private void _DoSelectPathCommand()
        {
            String _Path = null;
            // SelectPath changes only when the dialog returns true, so cancelling keeps the
            // previous path.
            if (ResourceBrowser.OpenFileDialog(ref _Path, null))
            {
                SelectPath = _Path;
            }
        }
    }
}
