/*
 * Drives a video frame-splitting page. Star builds a VideoSectionParameter with fixed extensions,
 * interval, save path and size limit, collects the checked files from Case and hands them to the
 * VideoSection engine along with a new DefaultAsynNotify in Dsr. Dsr.OnCompleted routes back to
 * _VideoSectionCompleted, which clears IsOperating and raises Completed with Success. Stop and
 * CloseingWindow rely on the Dsr instance that Star created, so Star must run first.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Wpf.Control;
using DORREVEX.DF.Plugin.WindowsDataParse.VideoSecton;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Plugin.WindowsDataParse;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using System.Threading;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 视频分帧
    /// </summary>
    public partial class VideoSectionViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// Returns true when the window may close. This happens at once if nothing is running, or
        /// after the user confirms and a stop has been requested. It returns false when the user
        /// declines, so the running split keeps going.
        /// </summary>
        public override Boolean CloseingWindow()
        {
            if (this.IsOperating)
            {
                String message = Language.Get("LANGKEY_ZhengZaiJinXingShiPinFenZhengR_03759");
               
                if (DorrevexMessageBox.ShowQuestion(
                    message,
                    Language.Get("LANGKEY_Shi_03760"),
                    Language.Get("LANGKEY_Fou_03761"),
                    true))
                {
                    // Stop only queues the cancel on the thread pool, so closing goes ahead before
                    // the engine has actually stopped.
                    this.Stop();
                    return true;
                }
                return false;
            }
            return true;
        }

        #region 是否全部
        private Boolean _IsAllFile;
        /// <summary>
        /// 是否全部
        /// </summary>
        public Boolean IsAllFile
        {
            get { return _IsAllFile; }
            set { _IsAllFile = value; this.OnPropertyChanged("IsAllFile"); }
        }
        #endregion

        #region 是否全部文本
        private String _IsAllFileText;
        /// <summary>
        /// 是否全部文本
        /// </summary>
        public String IsAllFileText
        {
            get { return _IsAllFileText; }
            set { _IsAllFileText = value; OnPropertyChanged("IsAllFileText"); }
        }
        #endregion

        #region 选中的文件
        private Boolean _OnlyTheSelected;
        /// <summary>
        /// 选中的文件
        /// <para>默认为:False</para>
        /// </summary>
        public Boolean OnlyTheSelected
        {
            get { return _OnlyTheSelected; }
            set { _OnlyTheSelected = value; this.OnPropertyChanged("OnlyTheSelected"); }
        }
        #endregion

        #region 选中文件文本
        private String _OnlyTheSelectedText;
        /// <summary>
        /// 选中文件文本
        /// </summary>
        public String OnlyTheSelectedText
        {
            get { return _OnlyTheSelectedText; }
            set { _OnlyTheSelectedText = value; OnPropertyChanged("OnlyTheSelectedText"); }
        }
        #endregion


        private FrameProgress _FrameProgress;

        private Double _progressValue;
        /// <summary>
        /// 进度条进度值
        /// </summary>
        public Double ProgressValue
        {
            get { return _progressValue; }
            set { _progressValue = value; OnPropertyChanged("ProgressValue"); }
        }

        /// <summary>
        /// Copies a progress value into ProgressValue, which raises PropertyChanged for anything
        /// bound to it.
        /// </summary>
        private void Onprogress(Double pProgress)
        {
            ProgressValue = pProgress;
        }

         private String _VideoPath;

        public String SelectPath
        {
            get { return this._VideoPath; }
            set { this._VideoPath = value; this.OnPropertyChanged("SelectPath"); }
        }

        public Boolean Star()
        {
            try
            {
                // A new notifier is made for each run, and Stop later passes this same instance to
                // Case.Stop.
                this.Dsr = new DefaultAsynNotify();
                var message = String.Empty;
                var Parameter = new VideoSectionParameter();
                Parameter.Asyn = Dsr;
                message = Language.Get("LANGKEY_ShiPinFenZhengSheZhi_03764");
                
                // Semicolon-separated list of the extensions the engine is given for selecting
                // files to split.
                Parameter.OnlyExtendArray = "avi;mp4;rmvb;rm;wmv;amv";

                Parameter.VideoInterval = 5;
               
                // The engine signals the end of the run through this callback, which clears the
                // operation state and reports success.
                Dsr.OnCompleted = _VideoSectionCompleted;
              
                IEnumerable<FileX> lstFiles = null;

                Parameter.VideoSectionSavePath = @"C:\XLYSFTasks\";
                Parameter.MaxSize = 500;
                Parameter.OnlyTheSelected = true;

                // Passes the true set just above, so FindCheckFiles receives true on every run.
                lstFiles = this.Case.FindCheckFiles(Parameter.OnlyTheSelected);

                // _FrameProgress reports the engine's progress to ProgressValue.
                this.IsOperating = true;
                // IsOperating is set before this call so that a close request during the run
                // prompts the user. Completion is reported through Dsr.OnCompleted rather than by
                // this call's return value.
                DORREVEX.DF.Plugin.WindowsDataParse.VideoSecton.Single.VideoSection(this.Case, lstFiles, Parameter, _FrameProgress);

                return true;
            }
            catch (Exception ex)
            {
                // On failure the operation flag is cleared so closing is not blocked by the
                // prompt. The error is then logged and raised to the page with the view attached.
                this.IsOperating = false;
                LogHelper.Error("", ex);
                DorrevexPageEventArgs arg = new DorrevexPageEventArgs(); arg.View = this.View; arg.Error = ex;
                this.Error(arg);
                return false;
            }
        }

        public Boolean Stop()
        {

            try
            {
                // The loading indicator is turned on here, and nothing in this method turns it off
                // again.
                this.IsShowLoading = true;
                // Case.Stop runs on a pool thread so the UI thread is not held while it works.
                // Returning true means the stop was queued, not that it has finished.
                ThreadPool.QueueUserWorkItem(o => { this.Case.Stop(Dsr); });
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs arg = new DorrevexPageEventArgs(); arg.View = this.View; arg.Error = ex;
                this.Error(arg);
                return false;
            }
        }



        /// <summary>
        /// Ends the page with BehaviorType None. IsOperating is cleared first so a later close does
        /// not prompt.
        /// </summary>
        public Boolean Exit()
        {
            try
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs(); args.View = this.View;
                args.BehaviorType = FileAccessAnalysisBehavior.None;

                this.IsOperating = false;
                this.Completed(args);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs arg = new DorrevexPageEventArgs(); arg.View = this.View; arg.Error = ex;
                this.Error(arg);
                return false;
            }
        }

        /// <summary>
        /// Ends the page the same way as the video completion callback, with BehaviorType Success.
        /// </summary>
        protected void _SecretDocumentAnalysisCompleted()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs(); args.View = this.View;
            args.BehaviorType = FileAccessAnalysisBehavior.Success;

            this.IsOperating = false;
            this.Completed(args);
        }

        #region 选择自定义路径
        public RelayCommand SelectPathCommand { get; set; }

        /// <summary>
        /// SelectPath changes only when the dialog returns true, so cancelling keeps the previous
        /// path.
        /// </summary>
        private void _DoSelectPathCommand()
        {
            String path = null;
            if (ResourceBrowser.OpenFileDialog(ref path, null))
            {
                this.SelectPath = path;
            }
        }
        #endregion


        #region 异步事件通知

        private DefaultAsynNotify _Dsr;

        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set { _Dsr = value; OnPropertyChanged("Dsr"); }
        }

        /// <summary>
        /// Called through Dsr.OnCompleted, which Star assigns before starting the engine.
        /// </summary>
        protected void _VideoSectionCompleted()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.BehaviorType = FileAccessAnalysisBehavior.Success;
                args.View = this.View;
            
            this.IsOperating = false;
            this.Completed(args);
        }

        #endregion

    }
}
