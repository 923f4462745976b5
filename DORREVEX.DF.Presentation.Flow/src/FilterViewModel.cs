/*
 * Collects the file-filter settings, checks the file-size range, tidies the file-name pattern and
 * then starts filtering the case's file-system tree. Progress and the outcome come back through a
 * notifier whose completion callback is set to _OnCompleted. IsEnterButtonEnabled, IsOperating and
 * IsAlreadyOperating are set when a run starts. Each path that ends the run (a failed check, an
 * exception or completion) resets IsEnterButtonEnabled and IsOperating again. Stop hands the
 * current Dsr to the case, so it refers to the run that DoEnterCommand last started.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Wpf.Control;
using System.Wpf.Control.XlyControls;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 过滤页面模型
    /// </summary>
    public partial class FilterViewModel : DFPageViewModelBase
    {
        #region 属性
        /// <summary>
        /// DoEnterCommand reads this object and changes it in place, trimming FileName and
        /// reassigning the end dates, before passing it to Case.FilesFilter.
        /// </summary>
        private FileFilterParameter _Filter;
        /// <summary>
        /// 文件过滤参数对象
        /// </summary>
        public FileFilterParameter Filter
        {
            get { return _Filter; }
            set
            {
                _Filter = value;
                OnPropertyChanged("Filter");
            }
        }

        /// <summary>
        /// Normal while a run is in progress; switched to ShowResult in _OnCompleted.
        /// </summary>
        private XlyImitateProgressBarStatus _Status;
        /// <summary>
        /// 进度条状态
        /// </summary>
        public XlyImitateProgressBarStatus Status
        {
            get { return _Status; }
            set 
            { 
                _Status = value;
                OnPropertyChanged("Status");
            }
        }
        private bool _IsEnterButtonEnabled;
        /// <summary>
        /// 确定按钮是否可用
        /// </summary>
        public bool IsEnterButtonEnabled
        {
            get { return _IsEnterButtonEnabled; }
            set
            {
                _IsEnterButtonEnabled = value;
                OnPropertyChanged("IsEnterButtonEnabled");
            }
        }
        /// <summary>
        /// A fresh instance is made on every Enter, so Stop always targets the latest run; it stays
        /// null until DoEnterCommand has been called once.
        /// </summary>
        private DefaultAsynNotify _Dsr;

        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set 
            { 
                _Dsr = value;
                OnPropertyChanged("Dsr");
            }
        }

        #endregion

        /// <summary>
        /// Returning false keeps the window open while IsOperating is true; the flag is cleared on
        /// completion, on a failed size check or on an exception.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (IsOperating)
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_ZhengZaiJinXingWenJianFenLeiBu_03287"), false, true);
                return false;
            }

            return true;
        }
        #region 方法
        /// <summary>
        /// 确定按钮命令
        /// </summary>
        public bool DoEnterCommand()
        {
            DorrevexPageEventArgs e = new DorrevexPageEventArgs { View = View };
            try
            {
                // The completion callback is attached before the notifier reaches
                // Case.FilesFilter, so the callback is already in place when filtering begins.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = this._OnCompleted;
                Status = XlyImitateProgressBarStatus.Normal;
                // These flags are raised before validation, so every early return below must lower
                // them again or the Enter button stays disabled.
                IsEnterButtonEnabled = false;
                IsOperating = true;
                IsAlreadyOperating = true;

                #region 验证文件大小
                if (Filter.IsFileSize)
                {
                    // Example: min 100 and max 50 fails here and returns false; equal values pass.
                    if (Filter.FileSizeMax < Filter.FileSizeMin)
                    {
                        DorrevexMessageBox.ShowError("文件大小范围的最大值不能小于文件大小范围的最小值", true);
                        IsEnterButtonEnabled = true;
                        IsOperating = false;
                        IsAlreadyOperating = false;
                        return false;
                    }

                    if (Filter.FileSizeMin < 0 || Filter.FileSizeMin > long.MaxValue || Filter.FileSizeMax < 0 || Filter.FileSizeMax > long.MaxValue)
                    {
                        DorrevexMessageBox.ShowError("文件大小范围必须在0~1PB之间", true);
                        IsEnterButtonEnabled = true;
                        IsOperating = false;
                        IsAlreadyOperating = false;
                        return false;
                    }
                }
                #endregion

                #region 日期校验
                // Each end date is touched only when its own flag is on and a value is present;
                // otherwise the filter keeps what the user entered.
                if (Filter.IsCreationDate && Filter.CreationDateEnd.HasValue)
                {
                    var creationDateEndDateTime = Filter.CreationDateEnd.Value;
                    Filter.CreationDateEnd = creationDateEndDateTime;
                }

                if (Filter.IsLastAccessDate && Filter.LastAccessDateEnd.HasValue)
                {
                    var creationDateEndDateTime = Filter.LastAccessDateEnd.Value;
                    Filter.LastAccessDateEnd = creationDateEndDateTime;
                }

                if (Filter.IsLastWriteDate && Filter.LastWriteDateEnd.HasValue)
                {
                    var creationDateEndDateTime = Filter.LastWriteDateEnd.Value;
                    Filter.LastWriteDateEnd = creationDateEndDateTime;
                }
                #endregion

                #region 设置文件过滤器名称

                if (Filter.FileName != null)
                {
                    // Whitespace is trimmed first, so the TrimEnd call sees the pattern's real
                    // last characters; a null FileName is left untouched.
                    Filter.FileName = Filter.FileName.Trim().TrimEnd(";:#", StringComparison.Ordinal);
                }

                // Filtering starts from the tree root. Returning true only means it was started;
                // the outcome arrives later through _OnCompleted.
                Case.FilesFilter((DFTreeNode)Case.FileSystemTree, Filter, Dsr);
                var window = Window.GetWindow(View);
                WindowShotHelper.RecordShotLog(window, Language.Get("LANGKEY_WenJianGuoLvJieMianSheZhi_03288"), "");
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                // Any exception resets the flags and forwards the error with the current View to
                // Error, and the method returns false.
                IsEnterButtonEnabled = true;
                IsOperating = false;
                IsAlreadyOperating = false;
                e.Error = ex;
                Error(e);
                return false;
            }

        }

        /// <summary>
        /// Runs when Dsr reports completion. It shows the result state for one second on the
        /// calling thread and then raises Completed with the Enter behavior. IsAlreadyOperating is
        /// deliberately left set and passed on, so the receiver knows a run took place.
        /// </summary>
        private void _OnCompleted()
        {
            Status = XlyImitateProgressBarStatus.ShowResult;
            Thread.Sleep(1000);

            DorrevexPageEventArgs e = new DorrevexPageEventArgs { View = View };
            e.BehaviorType = FileFilterBehavior.Enter;
            IsEnterButtonEnabled = true;
            IsOperating = false;
            e.IsAlreadyOperating = IsAlreadyOperating;
            Completed(e);
        }

        /// <summary>
        /// Shows the loading state and queues StopCase on the thread pool, so the caller is not
        /// blocked. True means the stop was queued, not that the run has stopped.
        /// </summary>
        public bool Stop()
        {
            try
            {
                IsShowLoading = true;
                ThreadPool.QueueUserWorkItem(new WaitCallback(StopCase));
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                DorrevexPageEventArgs e = new DorrevexPageEventArgs { View = View };
                e.Error = ex;
                Error(e);
                return false;
            }
        }
        /// <summary>
        /// 取消按钮命令
        /// </summary>
        public bool DoCancelCommand()
        {
            // Raises Completed with the Cancel behavior and the current IsAlreadyOperating, so the
            // receiver can tell whether filtering had been run first; returns false if Completed
            // throws.
            DorrevexPageEventArgs e = new DorrevexPageEventArgs { View = View };

            e.BehaviorType = FileFilterBehavior.Cancel;
            e.IsAlreadyOperating = IsAlreadyOperating;

            try
            {
                Completed(e);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Runs on a thread-pool thread and reads Dsr at that moment, so a run started in between
        /// would be the one stopped.
        /// </summary>
        private void StopCase(object o)
        {
            Case.Stop(Dsr);
        }
    }

}
