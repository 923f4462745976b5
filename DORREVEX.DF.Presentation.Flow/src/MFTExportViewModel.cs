/*
 * Exports the MFT file information of a case to a directory the user picks. The select command
 * fills ReportPath from a folder dialog. The start command checks that path, creates the folder if
 * needed, flattens the case's MFT tree into a list and passes it to Case.MFTExport together with a
 * DefaultSyncResult. That sync result is shared state: its advance callback feeds the progress
 * properties, its completion callback raises Completed with a success or failure behavior, and the
 * cancel command hands the same object to Case.Stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control; 
using Microsoft.Win32;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.FoundationService.Localization;
using System.Windows.Threading;
using System.Wpf.Control;
using System.Utility;
namespace DORREVEX.DF.Presentation.Flow
{  
    public class MFTExportViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// Holds the sync result of the latest start; it stays null until the start command has
        /// run.
        /// </summary>
        private DefaultSyncResult dsr;

        /// <summary>
        /// Binds each of the three commands to its private handler.
        /// </summary>
        public MFTExportViewModel(Case @case)
            : base(@case)
        {
            SelectReoprtPathCommand = new RelayCommand(_DoSelectReoprtPathCommand);
            StarCommand = new RelayCommand(_DoStarCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }

        private string _ReportPath;
        public string ReportPath
        {
            get { return _ReportPath; }
            set
            {
                this._ReportPath = value;
                this.OnPropertyChanged("ReportPath");
            }
        }
        /// <summary>
        /// 开始按钮可用
        /// </summary>
        private bool _IsStarButtonEnabled = true;
        public bool IsStarButtonEnabled
        {
            get
            {
                return _IsStarButtonEnabled;
            }
            set
            {
                _IsStarButtonEnabled = value;
                OnPropertyChanged("IsStarButtonEnabled");
            }
        }
        /// <summary>
        /// 进度条值
        /// </summary>
        private double _ProgressValue;
        public double ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            set
            {
                _ProgressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
        }
        /// <summary>
        /// 进度条最大值
        /// </summary>
        private double _ProgressMaxValue;
        public double ProgressMaxValue
        {
            get
            {
                return _ProgressMaxValue;
            }
            set
            {
                _ProgressMaxValue = value;
                OnPropertyChanged("ProgressMaxValue");
            }
        }
        /// <summary>
        /// 进度条提示语
        /// </summary>
        private string _ProgressMessage;
        public string ProgressMessage
        {
            get
            {
                return _ProgressMessage;
            }
            set
            {
                _ProgressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }

        public RelayCommand SelectReoprtPathCommand { get; set; }
        private void _DoSelectReoprtPathCommand()
        {
            string result;
            // ReportPath changes only when the dialog returns true, so a cancelled dialog keeps
            // the previous path.
            if (ResourceBrowser.OpenDirectoryDialog(out result))
            {
                ReportPath = result;
            }
        }
        /// <summary>
        /// 点击开始按钮：生成MFT信息文件
        /// </summary>
        public RelayCommand StarCommand { get; set; }
        private void _DoStarCommand()
        {
            List<MftFile> fileList = null;
            try
            {
                //检查路径是否有效
                if (ReportPath.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeDaoChuLuJing_03529"), true, true);
                    return;
                }
                // A new sync result is made for each run, and its handlers are attached before
                // Case.MFTExport is called so that progress and completion reported by the export
                // reach this view model.
                dsr = new System.Utility.DefaultSyncResult();
                dsr.OnCompleted = _OnCompleted;
                dsr.OnAdvance += _OnAdvance;
                if (!Directory.Exists(ReportPath))
                {
                    //创建报告文件夹
                    Directory.CreateDirectory(ReportPath);
                }
                fileList = new List<MftFile>();

                // The tree root is cast to MftFile, and the root itself becomes the first entry of
                // the list.
                GetFiles((@Case.MftTree as MftFile), fileList);
                Case.MFTExport(ReportPath, fileList, dsr);
                // The button is disabled only after MFTExport returns; if anything above throws,
                // the error is logged and the button stays enabled.
                IsStarButtonEnabled = false;
            }
            catch (Exception ex)
            {
                LogHelper.Error(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MFTWenJianJieGouJieXiShiChuCuo_03530"), ex);
            }
        }
        /// <summary>
        /// 刷新进度条完成
        /// </summary>
        private void _OnCompleted()
        {
            if (true)
            {
                // The bar is set to 100 on completion whether or not the export succeeded.
                this.ProgressValue = 100;
            }
            DorrevexPageEventArgs args;
            if (true)
            {
                // Blocks the thread running this callback for one second before the page is
                // completed.
                Thread.Sleep(1000);
            }
            // IsSuccess selects the Success or Failed behavior; both branches attach the current
            // View before raising Completed.
            if (dsr.IsSuccess)
            {
                args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.BehaviorType = MFTExportBehavior.Success;
                this.Completed(args);
            }
            else
            {
                args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.BehaviorType = MFTExportBehavior.Failed;
                this.Completed(args);
            }
        }

        private void _OnAdvance(double work, string message)
        {
            if (true)
            {
                // The bar shows dsr.Percent against a fixed maximum of 100, with the message
                // passed in by the export.
                this.ProgressValue = dsr.Percent;
            }
            if (true)
            {
                this.ProgressMaxValue = 100;
                this.ProgressMessage = message;
            }
        }
        
        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public RelayCommand CancelCommand { get; set; }
        /// <summary>
        /// 执行取消命令
        /// </summary>
        private void _DoCancelCommand()
        {
            try
            {
                this.IsShowLoading = true;
                if (true)
                {
                    DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                    // Cancel is reported with the AutoForensicsReportBehavior.Cancel value.
                    args.BehaviorType = AutoForensicsReportBehavior.Cancel;
                    args.View = this.View;
                    // Case.Stop runs on a thread-pool thread, so Completed below is raised at
                    // once, possibly before the stop has finished.
                    ThreadPool.QueueUserWorkItem(o=>
                        {
                            this.Case.Stop(dsr);
                        });
                    this.Completed(args);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("", e);
                // Any exception here is logged and also reported through Error together with the
                // view.
                this.Error(new DorrevexPageEventArgs()
                {
                    View = this.View,
                    Error = e
                });
            }
        }
        /// <summary>
        /// 递归得到所有路径下的文件
        /// </summary>
        private void GetFiles(MftFile node, List<MftFile> list)
        {
            // Pre-order walk: each node is added before its children, so every folder precedes its
            // contents. Children of file nodes are not visited, and every child is cast to
            // MftFile. For example, a root folder A holding file b and folder C with file d gives
            // the list A, b, C, d.
            list.Add(node);
            if (!node.IsFile)
            {
                foreach (var item in node.Nodes)
                {
                    GetFiles((MftFile)item, list);
                }
            }
        }

    }

}
