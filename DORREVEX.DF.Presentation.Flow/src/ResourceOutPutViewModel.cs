/*
 * Drives a resource export page. The user picks a target directory and exports either the current
 * item (Data) or every item in Items. IsCheckedSelected switches between those two scopes and
 * rebuilds Detail through ResourceOutPutLogic.Single. ExportResultType and OutPutType decide
 * whether the items are tree nodes, FileX objects or path strings. Star checks the path, asks
 * before overwriting a single existing file, creates a DefaultAsynNotify, wires its completion
 * callback and hands the work to Case. Finishing, stopping, exiting and closing the window all
 * report back through Completed or Error.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class ResourceOutPutViewModel : DFPageViewModelBase
    {
        #region Fields
        private string _SelectedPath;
        private bool _IsClassOutPut;
        /// <summary>
        /// Starts false, so the default scope is the single Data item rather than the whole Items
        /// set.
        /// </summary>
        private bool _IsCheckedSelected = false;
        private bool _IsHighlightEnabled;
        private int _CheckedCount;
        /// <summary>
        /// Holds the single item, which is a DFTreeNode, a FileX or a path string depending on the
        /// export type; Items holds the full set. Neither setter raises change notification.
        /// </summary>
        private object _Data;
        private IEnumerable _Items;
        private string _Detail;
        private ResourceOutPutType _OutPutType;
        private ResourceExportType _exportResultType;
        /// <summary>
        /// Notifier of the current export run; Stop and the completion handler both read it.
        /// </summary>
        private DefaultAsynNotify dsr;
        private RelayCommand _SelectedPathCommand;
        #endregion

        #region Properties
        public string SelectedPath
        {
            get => _SelectedPath;
            set
            {
                _SelectedPath = value;
                OnPropertyChanged("SelectedPath");
            }
        }

        public bool IsClassOutPut
        {
            get => _IsClassOutPut;
            set
            {
                _IsClassOutPut = value;
                OnPropertyChanged("IsClassOutPut");
            }
        }

        public bool IsCheckedSelected
        {
            get => _IsCheckedSelected;
            set
            {
                _IsCheckedSelected = value;
                OnPropertyChanged("IsCheckedSelected");
                // A Data export takes precedence over OutPutType. For example, with
                // ExportResultType Data and OutPutType FileX, Detail is built from DFTreeNode
                // items and the method returns before the FileX and Path branches.
                if (ExportResultType == ResourceExportType.Data)
                {
                    IEnumerable<DFTreeNode> nodes;
                    if (value)
                    {
                        // The as cast requires Items to implement IEnumerable<DFTreeNode>; with
                        // any other collection type, nodes is null.
                        nodes = Items as IEnumerable<DFTreeNode>;
                    }
                    else
                    {
                        // Wraps the single item in a one-element list, so the same GetDetail
                        // overload serves both scopes.
                        var dataNodes = new List<DFTreeNode>();
                        dataNodes.Add(Data as DFTreeNode);
                        nodes = dataNodes;
                    }
                    Detail = ResourceOutPutLogic.Single.GetDetail(nodes);
                    return;
                }

                // For an OutPutType other than FileX or Path, Detail keeps its previous value.
                if (OutPutType == ResourceOutPutType.FileX)
                {
                    if (value)
                    {
                        // Cast is lazy, so an element that is not a FileX throws
                        // InvalidCastException only when GetDetail enumerates it.
                        Detail = ResourceOutPutLogic.Single.GetDetail(Items.Cast<FileX>());
                    }
                    else
                    {
                        Detail = ResourceOutPutLogic.Single.GetDetail(Data as FileX);
                    }
                }
                else if (OutPutType == ResourceOutPutType.Path)
                {
                    if (value)
                    {
                        Detail = ResourceOutPutLogic.Single.GetDetail((Items as IEnumerable<string>)); 
                    }
                    else
                    {
                        // In Path mode the single item's text is taken with ToString, which throws
                        // if Data is null.
                        Detail = ResourceOutPutLogic.Single.GetDetail(Data.ToString());
                    }
                }
            }
        }

        public bool IsHighlightEnabled
        {
            get => _IsHighlightEnabled;
            set
            {
                _IsHighlightEnabled = value;
                OnPropertyChanged("IsHighlightEnabled");
            }
        }

        public int CheckedCount
        {
            get => _CheckedCount;
            set
            {
                _CheckedCount = value;
                OnPropertyChanged("CheckedCount");
            }
        }

        public object Data
        {
            get => _Data;
            set
            {
                _Data = value;
            }
        }

        public IEnumerable Items
        {
            get => _Items;
            set
            {
                _Items = value;
            }
        }

        public string Detail
        {
            get => _Detail;
            set
            {
                _Detail = value;
                OnPropertyChanged("Detail");
            }
        }

        public ResourceOutPutType OutPutType
        {
            get => _OutPutType;
            set
            {
                _OutPutType = value;
                OnPropertyChanged("OutPutType");
            }
        }

        public ResourceExportType ExportResultType { get => _exportResultType; set { _exportResultType = value; OnPropertyChanged("ExportResultType"); } }
        #endregion

        #region Events
        /// <summary>
        /// Returns whether the window may close. While an export runs, a Yes answer stops it and
        /// allows closing, and a No answer keeps the window open.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (IsOperating)
            {
                var confirm = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingWenJianDaoChuRu_03673"), Language.Get("LANGKEY_Shi_03674"), Language.Get("LANGKEY_Fou_03675"), true);
                if (confirm)
                {
                    Stop();
                    return true;
                }
                return false;
            }
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true once the export has been dispatched, and false for an empty path, a
        /// declined overwrite or an exception.
        /// </summary>
        public bool Star()
        {
            try
            {
                if (SelectedPath.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeDaoChuLuJing_03676"), true, true);
                    return false;
                }
                // The overwrite prompt applies only to a single-item export; exporting the whole
                // Items set never asks.
                if (!IsCheckedSelected)
                {
                    if (OutPutType == ResourceOutPutType.FileX)
                    {
                        var file = Data as FileX;
                        // Only items of type File are checked for an existing target; other item
                        // types go straight to export.
                        if (file.Type == FileItemType.File)
                        {
                            if (File.Exists(Path.Combine(SelectedPath, file.Name)))
                            {
                                if (!DorrevexMessageBox.ShowQuestion(string.Format(Language.Get("LANGKEY_WenJianYiJingCunZaiYaoTiHuanTa_03677"), file.Name), Language.Get("LANGKEY_Shi_03678"), Language.Get("LANGKEY_Fou_03679"), true))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    else if (Data is string)
                    {
                        //单文件保存(自动获取文件名称)
                        var fileName = Path.GetFileName(Data as string); //只需要获取文件名
                        var path = Path.Combine(SelectedPath, fileName); //绝对路径 = 保存路径 + 文件名

                        // Example: Data "C:\src\a.txt" and SelectedPath "D:\out" give fileName
                        // "a.txt" and path "D:\out\a.txt", and the user is asked only if that file
                        // exists.
                        if (File.Exists(path))
                        {
                            if (!DorrevexMessageBox.ShowQuestion(string.Format(Language.Get("LANGKEY_WenJianYiJingCunZaiYaoTiHuanTa_03680"), path), Language.Get("LANGKEY_Shi_03681"), Language.Get("LANGKEY_Fou_03682"), true))
                            {
                                return false;
                            }
                        }
                    }
                }
                // Each run gets a new notifier, and the callback is attached before the export
                // starts. The completion handler and Stop therefore act on this run's notifier.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _SecretDocumentAnalysisCompleted;
                // If ExportResultType is neither File nor Data, nothing is exported, yet
                // IsOperating is still set and true is returned.
                if (ExportResultType == ResourceExportType.File)
                {
                    ExportFileInfo();
                }
                else if (ExportResultType == ResourceExportType.Data)
                {
                    ExportResultDataInfo();
                }
                // Set after dispatch and cleared by the completion handler. CloseingWindow uses it
                // to decide whether to ask before closing.
                IsOperating = true;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and then forwarded through Error together with this
                // page's View.
                LogHelper.Error("", ex);
                var e = new System.Wpf.Control.DorrevexPageEventArgs();
                e.View = this.View;
                e.Error = ex;
                this.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Collects the DFTreeNode items for the chosen scope. The hard cast throws
        /// InvalidCastException on any element of another type, and Star catches it.
        /// </summary>
        private void ExportResultDataInfo()
        {

            var nodes = new List<DFTreeNode>();
            if (IsCheckedSelected)
            {
                foreach (var item in Items)
                {
                    nodes.Add((DFTreeNode)item);
                }
            }
            else
            {
                nodes.Add(Data as DFTreeNode);
            }
            // Both flags are passed inverted: a single-item export passes true for the first flag,
            // and IsClassOutPut false passes true for the second.
            Case.ExportDatas(SelectedPath, !IsCheckedSelected, !IsClassOutPut, nodes, this.Dsr);
        }

        /// <summary>
        /// Follows the same scope rule as ExportResultDataInfo, but builds either a FileX list or a
        /// path list according to OutPutType. Any other OutPutType exports nothing.
        /// </summary>
        private void ExportFileInfo()
        {
            if (OutPutType == ResourceOutPutType.FileX) 
            {
                var files = new List<FileX>();
                if (IsCheckedSelected)
                {
                    foreach (var item in Items)
                    {
                        files.Add((FileX)item);
                    }
                }
                else
                {
                    files.Add(Data as FileX);
                }
                Case.ExportFiles(SelectedPath, !IsCheckedSelected, !IsClassOutPut, files, this.Dsr);
            }
            else if (OutPutType == ResourceOutPutType.Path)
            { 
                var paths = new List<string>();
                if (IsCheckedSelected)
                {
                    foreach (var item in Items)
                    {
                        paths.Add((string)item);
                    }

                }
                else
                {
                    paths.Add(Data as string);
                }
                // Path strings go to the ExportFiles overload that takes a string list, with the
                // same flags as the FileX branch.
                Case.ExportFiles(SelectedPath, !IsCheckedSelected, !IsClassOutPut, paths, this.Dsr);
            }

        }

        /// <summary>
        /// Passes the current run's notifier to Case.Stop. IsOperating is not cleared here; that is
        /// left to the completion handler.
        /// </summary>
        public bool Stop()
        {
            try
            {
                Case.Stop(dsr);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                var e = new System.Wpf.Control.DorrevexPageEventArgs();
                e.View = this.View;
                e.Error = ex;
                this.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Ends the page without an export result by raising Completed with behavior None.
        /// </summary>
        public bool Exit()
        {
            try
            {
                var args = new System.Wpf.Control.DorrevexPageEventArgs();
                args.View = this.View;
                args.BehaviorType = ResourceOutPutBehavior.None;
                Completed(args);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("", ex);
                var e = new System.Wpf.Control.DorrevexPageEventArgs();
                e.View = this.View;
                e.Error = ex;
                this.Error(e);
                return false;
            }
        }

        public DefaultAsynNotify Dsr { get => dsr; set { dsr = value; OnPropertyChanged("Dsr"); } }

        /// <summary>
        /// Runs through the notifier's OnCompleted callback. It maps IsSuccess to Success or Filed,
        /// and clears IsOperating before raising Completed, so a later close does not ask again.
        /// </summary>
        protected void _SecretDocumentAnalysisCompleted()
        {
            var args = new System.Wpf.Control.DorrevexPageEventArgs();
            args.View = this.View;
            if (dsr.IsSuccess)
            {
                args.BehaviorType = ResourceOutPutBehavior.Success;
            }
            else {
                args.BehaviorType = ResourceOutPutBehavior.Filed;
            }
            this.IsOperating = false;
            Completed(args);
        }
        #endregion

        #region SelectedPathCommand
        /// <summary>
        /// Only a plain setter, with no notification; the command is never created in this code.
        /// </summary>
        public RelayCommand SelectedPathCommand { get => _SelectedPathCommand; set { _SelectedPathCommand = value; } }

        /// <summary>
        /// If the directory dialog returns false, path stays null and SelectedPath keeps its
        /// previous value.
        /// </summary>
        private void _DoSelectedPathCommand()
        {
            string path = null;
            if (DORREVEX.XDD.Control.ResourceBrowser.OpenDirectoryDialog(ref path)) {
                SelectedPath = path;  
            }
        }
        #endregion
    }
}
