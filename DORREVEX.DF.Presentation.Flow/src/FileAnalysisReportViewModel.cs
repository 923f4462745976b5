/*
 * Drives a report-export page. The user picks a target directory, chooses between exporting all
 * reports or only the checked ones, starts the export, and watches progress until the page
 * completes as success, failure or cancellation. The constructor sets the defaults and wires three
 * RelayCommands to private handlers. Starting an export creates a DefaultSyncResult and keeps it
 * in dsr. Its OnAdvance and OnCompleted callbacks feed the progress properties and the final
 * Completed call, and the cancel handler passes that same dsr to Case.Stop.
 */
using System;
using System.Utility;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileAnalysisReportViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// Exports the report of the given node (its children are the module's result trees).
        /// </summary>
        public FileAnalysisReportViewModel(Case @case, DFTreeNode exportTreeNode)
            : base(@case)
        {
            // Kept for _DoStarCommand, which passes this node to the export call; this class reads
            // it nowhere else.
            _ExportTreeNode = exportTreeNode;
            // The page starts out set to export everything, lets the user switch to checked-only,
            // and allows a start.
            IsAllReportChecked = true;
            IsCheckedReportEnabled = true;
            IsStarButtonEnabled = true;
            // The commands have no CanExecute predicate, so whether the start button can be used
            // is carried only by IsStarButtonEnabled.
            SelectReoprtPathCommand = new GalaSoft.MvvmLight.Command.RelayCommand(_DoSelectReoprtPathCommand);
            StarCommand = new GalaSoft.MvvmLight.Command.RelayCommand(_DoStarCommand);
            CancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(_DoCancelCommand);
        }

        #region Fileds

        private bool _IsAllReportChecked;
        private bool _IsCheckedReportEnabled;
        #endregion

        #region Properties

        public bool IsAllReportChecked
        {
            get { return _IsAllReportChecked; }
            set { _IsAllReportChecked = value; OnPropertyChanged("IsAllReportChecked"); }
        }

        public bool IsCheckedReportEnabled
        {
            get { return _IsCheckedReportEnabled; }
            set { _IsCheckedReportEnabled = value; base.OnPropertyChanged("IsCheckedReportEnabled"); }
        }

        #endregion

        #region 选择导出目录

        private DFTreeNode _ExportTreeNode;
        private string _ReportPath;
        private bool _IsStarButtonEnabled;

        public string ReportPath
        {
            get { return _ReportPath; }
            set { _ReportPath = value; OnPropertyChanged("ReportPath"); }
        }

        public bool IsStarButtonEnabled
        {
            get { return _IsStarButtonEnabled; }
            set { _IsStarButtonEnabled = value; OnPropertyChanged("IsStarButtonEnabled"); }
        }

        private double _ProgressValue;
        private double _ProgressMaxValue;
        private string _ProgressMessage;

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { _ProgressValue = value; OnPropertyChanged("ProgressValue"); }
        }

        public double ProgressMaxValue
        {
            get { return _ProgressMaxValue; }
            set { _ProgressMaxValue = value; OnPropertyChanged("ProgressMaxValue"); }
        }

        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set { _ProgressMessage = value; base.OnPropertyChanged("ProgressMessage"); }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand SelectReoprtPathCommand { get; set; }

        private void _DoSelectReoprtPathCommand()
        {
            String openPath = null;
            // ReportPath changes only when the dialog returns true, so a cancelled dialog keeps
            // the previous path.
            if (ResourceBrowser.OpenDirectoryDialog(ref openPath))
            {
                ReportPath = openPath;
            }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand StarCommand { get; set; }

        private void _DoStarCommand()
        {
            try
            {
                // A null, empty or whitespace path skips the export and shows a localized prompt
                // instead.
                if (!ReportPath.IsNullOrEmptyOrWhiteSpace())
                {
                    // Each start gets a fresh DefaultSyncResult, stored in dsr so the callbacks
                    // and the cancel handler work on the same export.
                    dsr = new DefaultSyncResult();
                    dsr.OnCompleted = new Action(_OnCompleted);
                    dsr.OnAdvance = new AdvanceEventHandler(_OnAdvance);
                    DefaultReportExportEnum exportEnum;
                    // A true IsAllReportChecked maps to DefaultReportExportEnum.ALL, and a false
                    // one maps to Checked.
                    if (IsAllReportChecked)
                    {
                        exportEnum = DefaultReportExportEnum.ALL;
                    }
                    else
                    {
                        exportEnum = DefaultReportExportEnum.Checked;
                    }
                    // A missing target directory is created first, so a path that does not exist
                    // yet is accepted.
                    if (!System.IO.Directory.Exists(ReportPath))
                    {
                        System.IO.Directory.CreateDirectory(ReportPath);
                    }
                    Case.ExportFileAnalysisTreeReport(this.Case, _ExportTreeNode,ReportPath,exportEnum, dsr);
                    // The button is disabled only after the export call returns without throwing.
                    // If any step above throws, the button stays enabled and the error is only
                    // logged.
                    IsStarButtonEnabled = false;
                }
                else
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeDaoChuLuJing_03708"), true, true);
                    return;
                }
            }
            catch (Exception error)
            {
                LogHelper.Error(Language.Get("LANGKEY_DaoChuQuZhengBaoGaoShiChuCuo_03709"), error);
            }
        }

        /// <summary>
        /// 执行完成
        /// </summary>
        private void _OnCompleted()
        {
            // Forces the bar to full and blocks the calling thread for one second before
            // finishing, whatever percent was last reported.
            ProgressValue = 100;
            System.Threading.Thread.Sleep(1000);
            var mybase = new DorrevexPageEventArgs();
            mybase.View = this.View;
            // dsr.IsSuccess decides whether the page completes as Success or Fail.
            if (dsr.IsSuccess)
            {
                mybase.BehaviorType = AutoForensicsReportBehavior.Success;
            }
            else
            {
                mybase.BehaviorType = AutoForensicsReportBehavior.Fail;
            }
            base.Completed(mybase);
        }

        /// <summary>
        /// 触发进度
        /// </summary>
        private void _OnAdvance(double work, string message)
        {
            // The work argument is ignored. Progress comes from dsr.Percent on a fixed 0–100
            // scale, so a Percent of 42 shows the bar at 42 of 100.
            ProgressValue = dsr.Percent;
            ProgressMaxValue = 100;
            ProgressMessage = message;
        }

        #endregion

        #region 取消

        public GalaSoft.MvvmLight.Command.RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Shared by _DoStarCommand, both callbacks and _DoCancelCommand, and replaced on each
        /// start.
        /// </summary>
        private System.Utility.DefaultSyncResult dsr;

        private void _DoCancelCommand()
        {
            try
            {
                IsShowLoading = true;
                DorrevexPageEventArgs e = new DorrevexPageEventArgs();
                e.View = this.View;
                e.BehaviorType = AutoForensicsReportBehavior.Cancel;
                // Case.Stop runs on a thread-pool thread, so Completed(e) below is raised at once
                // without waiting for the stop to finish.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    Case.Stop(dsr);
                });
                Completed(e);
            }
            catch (Exception error)
            {
                // An exception while raising the cancel completion is logged, then reported
                // through Error with the same Cancel behavior and the exception attached.
                LogHelper.Error("", error);
                DorrevexPageEventArgs e = new DorrevexPageEventArgs();
                e.View = this.View;
                e.BehaviorType = AutoForensicsReportBehavior.Cancel;
                e.Error = error;
                this.Error(e);
            }
        }

        #endregion
    }
}
