/*
 * Exports the case's forensics report to a user-chosen folder, shows its progress and reports the
 * outcome to the page flow. The browse command fills ReportPath. Start checks the path, disables
 * itself and builds a DefaultSyncResult whose completion and advance callbacks update the progress
 * properties. It then creates the folder if needed and hands off to Case.ForensicsReportExport.
 * The result object is kept in a field that the callbacks and Cancel share, so Cancel stops
 * whatever export the most recent Start began.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.IO;
using System.Threading;
using System.Utility;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsReportViewModel : DFPageViewModelBase
    {
        public AutoForensicsReportViewModel(Case @case)
            : base(@case)
        {
            // Start is usable from construction. Only the catch in Start and the Cancel command
            // turn it back on after an export begins.
            IsStarButtonEnabled = true;
            SelectReoprtPathCommand = new RelayCommand(_DoSelectReoprtPathCommand);
            StarCommand = new RelayCommand(_DoStarCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }

        #region Properties

        /// <summary>
        /// Read once per Start to choose the export mode. Later changes do not affect an export
        /// already running.
        /// </summary>
        private bool _IsAllReportChecked;
        /// <summary>
        /// 是否全选报表
        /// </summary>
        public bool IsAllReportChecked
        {
            get { return _IsAllReportChecked; }
            set
            {
                _IsAllReportChecked = value;
                OnPropertyChanged("IsAllReportChecked");
            }
        }

        private bool _IsCheckedReportEnabled;
        /// <summary>
        /// 选择报表列表框是否可用
        /// </summary>
        public bool IsCheckedReportEnabled
        {
            get { return _IsCheckedReportEnabled; }
            set
            {
                _IsCheckedReportEnabled = value;
                OnPropertyChanged("IsCheckedReportEnabled");
            }
        }

        private string _ReportPath;
        /// <summary>
        /// 报告导出路径
        /// </summary>
        public string ReportPath
        {
            get { return _ReportPath; }
            set
            {
                _ReportPath = value;
                OnPropertyChanged("ReportPath");
            }
        }

        private bool _IsStarButtonEnabled;
        /// <summary>
        /// "开始"按钮是否可用
        /// </summary>
        public bool IsStarButtonEnabled
        {
            get { return _IsStarButtonEnabled; }
            set
            {
                _IsStarButtonEnabled = value;
                OnPropertyChanged("IsStarButtonEnabled");
            }
        }

        private double _ProgressValue;
        /// <summary>
        /// 进度条当前值
        /// </summary>
        public double ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private double _ProgressMaxValue;
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public double ProgressMaxValue
        {
            get { return _ProgressMaxValue; }
            set
            {
                _ProgressMaxValue = value;
                OnPropertyChanged("ProgressMaxValue");
            }
        }

        private string _ProgressMessage;
        /// <summary>
        /// 进度条状态信息
        /// </summary>
        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set
            {
                _ProgressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }

        #endregion Properties

        #region SelectReoprtPathCommand 浏览导出路径

        public RelayCommand SelectReoprtPathCommand { get; set; }

        private void _DoSelectReoprtPathCommand()
        {
            string path = null;
            // ReportPath is assigned only when the dialog returns true, so dismissing the dialog
            // keeps the previous path.
            if (ResourceBrowser.OpenDirectoryDialog(ref path))
            {
                this.ReportPath = path;
            }
        }

        #endregion SelectReoprtPathCommand 浏览导出路径

        #region StarCommand 开始导出自动取证报告

        public RelayCommand StarCommand { get; set; }

        /// <summary>
        /// Set anew by each Start and read by the progress handler, the completion handler and
        /// Cancel.
        /// </summary>
        private DefaultSyncResult dsr;

        private void _DoStarCommand()
        {
            try
            {
                // An empty or whitespace-only path shows a message and returns before Start is
                // disabled, so the button stays usable.
                if (ReportPath.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeDaoChuLuJing_02849"), true, true);
                    return;
                }
                this.IsStarButtonEnabled = false;

                //给DefaultSyncResult赋值
                dsr = new DefaultSyncResult()
                {
                    OnCompleted = this._OnCompleted
                };
                // Progress is delivered through a subscribed event, while completion is a single
                // assigned delegate.
                dsr.OnAdvance += this._OnAdvance;

                // With all reports checked the mode is Autoforensics, otherwise Select, which
                // exports only the reports selected elsewhere.
                ForensicsReportExportEnum exportEnum = IsAllReportChecked ? ForensicsReportExportEnum.Autoforensics : ForensicsReportExportEnum.Select;

                // The target folder is created here if it is missing, so the export always gets an
                // existing directory.
                if (!Directory.Exists(ReportPath))
                {
                    Directory.CreateDirectory(ReportPath);
                }

                // The call hands over dsr. Progress and the final outcome come back through
                // _OnAdvance and _OnCompleted, not through a return value.
                base.Case.ForensicsReportExport(ReportPath, exportEnum, this.dsr);
            }
            catch (Exception ex)
            {
                // Failures are logged, the Start button is re-enabled and the page flow is told.
                LogHelper.Error(Language.Get("LANGKEY_DaoChuQuZhengBaoGaoShiChuCuo_02850"), ex);
                this.IsStarButtonEnabled = true;
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.BehaviorType = AutoForensicsReportBehavior.Fail;
                args.Error = ex;
                this.Error(args);
            }
        }

        private void _OnCompleted()
        {
            // The bar is forced to 100 whatever the last reported percent was. The thread then
            // waits one second before the flow is notified, and dsr.IsSuccess picks Success or
            // Fail.
            this.ProgressValue = 100;
            Thread.Sleep(1000);
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.View = this.View;
            if (this.dsr.IsSuccess)
            {
                args.BehaviorType = AutoForensicsReportBehavior.Success;
            }
            else
            {
                args.BehaviorType = AutoForensicsReportBehavior.Fail;
            }
            base.Completed(args);
        }

        /// <summary>
        /// The work argument is ignored. The bar value comes from dsr.Percent against a fixed
        /// maximum of 100, so a Percent of 37.5 fills 37.5 of 100.
        /// </summary>
        private void _OnAdvance(double work, string message)
        {
            this.ProgressValue = dsr.Percent;
            this.ProgressMaxValue = 100;
            this.ProgressMessage = message;
        }
        #endregion StarCommand 开始导出自动取证报告

        #region CancelCommand 终止导出

        public RelayCommand CancelCommand { get; set; }

        private void _DoCancelCommand()
        {
            try
            {
                // Stopping and the Cancel notification run on a thread-pool thread, so the command
                // returns without waiting for Stop to finish.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    this.Case.Stop(dsr);
                    DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                    args.View = this.View;
                    args.BehaviorType = AutoForensicsReportBehavior.Cancel;
                    this.Completed(args);
                });
            }
            catch (Exception ex)
            {
                // The catch covers only queuing the work item. An exception thrown inside the
                // queued work happens later on the pool thread and does not reach this handler.
                LogHelper.Error("", ex);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.BehaviorType = AutoForensicsReportBehavior.Cancel;
                args.Error = ex;
                this.Error(args);
            }
            // Start is re-enabled as soon as the work is queued, possibly before Stop has run.
            this.IsStarButtonEnabled = true;
        }
        #endregion CancelCommand 终止导出
    }
}
