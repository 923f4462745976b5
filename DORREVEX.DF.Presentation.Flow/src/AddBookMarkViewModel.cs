/*
 * Backs the add-bookmark dialog. The user types a comment, picks a target folder in the view's
 * tree and submits through EnterCommand. _DoEnterCommand checks the input, disables Start and
 * Cancel, and builds Bookmark objects from the current source: highlighted Data, ticked file
 * nodes, ticked forensic result nodes or a hex data block. It passes them, with a fresh
 * DefaultAsynNotify, to BookmarkManager.AddBookmark on a background thread. That notifier's
 * completion calls _AddBookMark, which refreshes checked state, re-enables the buttons on the UI
 * thread and, on success, raises Completed; CancelCommand closes directly, and
 * EncodingSelectionChangedCommand re-decodes the hex text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Win32;
using DataRelationalAnalyses;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.ExternalCore;
using System.Wpf.Control;
using DORREVEX.DF.FoundationService.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.XDD.ViewControl;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Utility;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddBookMarkViewModel:DFPageViewModelBase
    {
        /// <summary>
        /// One manager per dialog; every submission branch hands its bookmarks to this instance's
        /// AddBookmark on a worker thread.
        /// </summary>
        private BookmarkManager bookMark = new BookmarkManager();
        private DefaultAsynNotify _Dsr;
        private bool _IsHighLightChecked=false;
        private bool _IsCheckedChecked = false;
        private bool _IsDataChecked = false;
        private int _CheckedCount;
        private bool _IsHighLightEnabled;
        private string _ProgressMessage;
        private double _ProgressValue;
        private bool _IsCheckedEnabled;
        /// <summary>
        /// Start and Cancel begin enabled; _DoEnterCommand turns both off while a submission runs,
        /// and either _AddBookMark or the no-data path turns them back on.
        /// </summary>
        private bool _IsStartEnabled = true;
        private bool _IsCanceEnabled = true;
        private bool _IsDataEnabled = false;
        private string _Comment;

        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set { _Dsr = value; OnPropertyChanged(() => Dsr); }
        }

        public bool IsHighLightChecked
        {
            get { return _IsHighLightChecked; }
            set { _IsHighLightChecked = value; OnPropertyChanged(() => IsHighLightChecked); }
        }

        public bool IsCheckedChecked
        {
            get { return _IsCheckedChecked; }
            set { _IsCheckedChecked = value; OnPropertyChanged(() => IsCheckedChecked); }
        }

        public bool IsDataChecked
        {
            get { return _IsDataChecked; }
            set { _IsDataChecked = value; OnPropertyChanged(() => IsDataChecked); }
        }

        public int CheckedCount
        {
            get { return _CheckedCount; }
            set { _CheckedCount = value; OnPropertyChanged(() => CheckedCount); }
        }

        public bool IsHighLightEnabled
        {
            get { return _IsHighLightEnabled; }
            set { _IsHighLightEnabled = value; OnPropertyChanged(() => IsHighLightEnabled); }
        }

        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set { _ProgressMessage = value; OnPropertyChanged(() => ProgressMessage); }
        }

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { _ProgressValue = value; OnPropertyChanged(() => ProgressValue); }
        }

        public bool IsCheckedEnabled
        {
            get { return _IsCheckedEnabled; }
            set { _IsCheckedEnabled = value; OnPropertyChanged(() => IsCheckedEnabled); }
        }

        public bool IsStartEnabled
        {
            get { return _IsStartEnabled; }
            set { _IsStartEnabled = value; OnPropertyChanged(() => IsStartEnabled); }
        }

        public bool IsCanceEnabled
        {
            get { return _IsCanceEnabled; }
            set { _IsCanceEnabled = value; OnPropertyChanged(() => IsCanceEnabled); }
        }

        public bool IsDataEnabled
        {
            get { return _IsDataEnabled; }
            set { _IsDataEnabled = value; OnPropertyChanged(() => IsDataEnabled); }
        }

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; OnPropertyChanged(() => Comment); }
        }

        private IEnumerable<DFTreeNode> _ItemsSource = null;
        public IEnumerable<DFTreeNode> ItemsSource
        {
            get { return _ItemsSource; }
            set { _ItemsSource = value; OnPropertyChanged(() => ItemsSource); }
        }

        private BookmarkType _BookMarkType;
        public BookmarkType BookMarkType
        {
            get { return _BookMarkType; }
            set { _BookMarkType = value; OnPropertyChanged(()=>BookMarkType); }
        }

        private ObservableCollection<string> _Encodings;
        public ObservableCollection<string> Encodings
        {
            get { return _Encodings; }
            set { _Encodings = value; OnPropertyChanged(() => Encodings); }
        }

        private string _DataBlock;
        public string DataBlock
        {
            get { return _DataBlock; }
            set { _DataBlock = value; OnPropertyChanged(() => DataBlock); }
        }

        private AddBookMarkSourceType _AddSourceType;
        public AddBookMarkSourceType AddSourceType
        {
            get { return _AddSourceType; }
            set { _AddSourceType = value; OnPropertyChanged(() => AddSourceType); }
        }

        /// <summary>
        /// Holds the source item for highlight and hex bookmarks: a SecretFile when AddSourceType
        /// is SecretSearchResultTree, a BookmarkDataInfo for Hex, otherwise stored as-is in
        /// RelatedData. Unlike the other properties, its setter raises no change notification, so a
        /// binding to Data is not refreshed when it is replaced.
        /// </summary>
        private object _Data;
        public object Data
        {
            get { return _Data; }
            set
            {
                _Data = value;
            }
        }

        private Bookmark _BookmarkContainer;
        /// <summary>
        /// 添加到的书签目录
        /// </summary>
        public Bookmark BookmarkContainer
        {
            get { return _BookmarkContainer; }
            set { _BookmarkContainer = value; OnPropertyChanged(() => BookmarkContainer); }
        }

        /// <summary>
        /// Supplies the nodes for File bookmarks taken from the file system tree; the root entry
        /// among them is skipped when bookmarks are built.
        /// </summary>
        private IEnumerable<FileX> _FileXItems = null;
        public IEnumerable<FileX> FileXItems
        {
            get { return _FileXItems; }
            set { _FileXItems = value; OnPropertyChanged(() => FileXItems); }
        }

        public RelayCommand EnterCommand { get; set; }
        private void _AddDeviceCompleted()
        {
            this.IsOperating = false;
            if (this.Dsr.IsSuccess)
            {
                ProgressMessage = this.Dsr.Message;
                ProgressValue = 100;
                Thread.Sleep(1000);
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.BehaviorType = DeviceManagerBehavior.Mirror;
                args.View = this.View;
                this.Completed(args);
            }
        }

        /// <summary>
        /// Runs as the notifier's OnCompleted and is called there with no arguments, so AddRange
        /// appends an empty array; UpdateCheckedWithAdd then refreshes the container's checked
        /// state.
        /// </summary>
        private void _AddBookMark(params Bookmark[] bookmarks)
        {
            DorrevexPageEventArgs args = null;
            this.BookmarkContainer.Nodes.AddRange(bookmarks);
            DFTreeNodeLogic.Single.UpdateCheckedWithAdd(this.BookmarkContainer);
            // Button and screenshot-log updates are posted to the UI dispatcher so they run on the
            // UI thread whatever thread raises the completion; being queued, they may run after
            // the lines below.
            DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsStartEnabled = true;
                    this.IsCanceEnabled = true;
                    WindowShotHelper.RecordShotLog(Window.GetWindow(this.View), Language.Get("LANGKEY_TianJiaShuQianJieMianSheZhi_02907"), "");
                }));
            this.IsOperating = false;
            // On failure the dialog stays open with Start and Cancel enabled again and the
            // progress untouched; only success sets the value to 100 and raises Completed with
            // Enter.
            if (this.Dsr.IsSuccess)
            {
                ProgressMessage = this.Dsr.Message;
                ProgressValue = 100;
                args = new DorrevexPageEventArgs();
                args.BehaviorType = AddBookMarkBehavior.Enter;
                args.View = this.View;
                this.Completed(args);
            }
        }
        private void _DoEnterCommand()
        {
            Bookmark f;
            try
            {
                // Whitespace-only comments are rejected before any button is disabled, so this
                // return needs no cleanup.
                if (string.IsNullOrWhiteSpace(this.Comment))
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingShuRuShuQianZhuShi_02904"), true, true);
                    return;
                }
                // The target folder is re-read from the tree on each press; the as-cast yields
                // null when nothing is selected or the selection is not a Bookmark, and both cases
                // get the message below.
                this.BookmarkContainer = (this.View as AddBookMark).tree.GetSelectedValue() as Bookmark;
                if (this.BookmarkContainer == null)
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeShuQianJia_02905"), true, true);
                    return;
                }
                this.IsStartEnabled = false;
                this.IsCanceEnabled = false;
                // Each submission gets a fresh notifier, so a result from an earlier run is not
                // reused; its completion finishes the dialog (the store has already filed the
                // bookmarks into the container).
                this.Dsr = new DefaultAsynNotify { OnCompleted = () => this._AddBookMark() };

                // A highlight bookmark takes precedence over BookMarkType: when this box is
                // ticked, the type-specific branches below are not reached and exactly one
                // bookmark is built from Data.
                if (this.IsHighLightChecked)
                {
                    Bookmark bookmark = new Bookmark();
                    bookmark.Comment = this.Comment;
                    bookmark.Category = this.BookMarkType;
                    if (this.AddSourceType == AddBookMarkSourceType.SecretSearchResultTree)
                    {
                        // For search-result sources Data is a SecretFile whose path is turned into
                        // a FileX; if that conversion yields null, the no-data check below catches
                        // it.
                        bookmark.RelatedData = DFTreeNodeLogic.Single.ConvertPathToFilex(((SecretFile)this.Data).FullPath);
                    }
                    else
                    {
                        bookmark.RelatedData = this.Data;
                    }
                    // This return comes after Start and Cancel are disabled, so both are
                    // enabled again first.
                    if (bookmark.RelatedData == null)
                    {
                        this.IsStartEnabled = true;
                        this.IsCanceEnabled = true;
                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_MeiYouJiaRuShuQianDeShuJu_02906"), true, true);
                        return;
                    }
                    Thread thr = new Thread(() =>
                        {
                            this.bookMark.AddBookmark(this.BookmarkContainer, this.Dsr, bookmark);
                        });

                    // Background threads do not keep the process alive at exit; the lambda reads
                    // BookmarkContainer and Dsr when the thread runs, not when it is created.
                    thr.IsBackground = true;
                    thr.Start();
                }
                else if (this.BookMarkType == BookmarkType.File)
                {
                    List<Bookmark> list = new List<Bookmark>();

                    if (this.AddSourceType == AddBookMarkSourceType.FileSystemTree)
                    {
                        // Each FileX becomes its own bookmark sharing the same comment and
                        // category; if the root was the only item, an empty array is still handed
                        // to AddBookmark.
                        foreach (var fileNode in this.FileXItems)
                        {
                            // The ticked tree root is no file: it is left out.
                            if (fileNode.Type == FileItemType.Root) continue;
                            f = new Bookmark();
                            f.Comment = this.Comment;
                            f.Category = this.BookMarkType;
                            f.RelatedData = fileNode;
                            list.Add(f);
                        }
                        Thread thr = new Thread(() => { this.bookMark.AddBookmark(this.BookmarkContainer, this.Dsr, list.ToArray()); });
                        thr.IsBackground = true;
                        thr.Start();
                    }
                    else if (this.AddSourceType == AddBookMarkSourceType.SecretSearchResultTree)
                    {
                        Bookmark m;
                        // Only ticked nodes that are SecretFile instances are kept; other checked
                        // nodes in the search tree are skipped, and each kept path is converted to
                        // a FileX.
                        foreach (var item in base.Case.SecretSearchResultTree.GetNodes(n => n.Checked == true, false))
                        {
                            if (item as SecretFile != null)
                            {
                                m = new Bookmark();
                                m.Comment = this.Comment;
                                m.Category = this.BookMarkType;
                                m.RelatedData = DFTreeNodeLogic.Single.ConvertPathToFilex((item as SecretFile).FullPath);
                                list.Add(m);
                            }
                        }
                        Thread thr = new Thread(() => { this.bookMark.AddBookmark(this.BookmarkContainer, this.Dsr, list.ToArray()); });
                        thr.IsBackground = true;
                        thr.Start();
                    }
                }
                else if (this.BookMarkType == BookmarkType.Extended)
                {
                    List<Bookmark> list = new List<Bookmark>();
                    // Each qualifying checked forensic node is itself stored as RelatedData.
                    // Example: a Final node under a non-final parent is kept, while a non-Final,
                    // non-DorrevexPart node under a parent that is neither final nor flagged is
                    // dropped.
                    foreach (var item in base.Case.ForensicsResultTree.GetNodes(n => n.Checked == true, true))
                    {
                        // Root-level nodes are never bookmarked. A node is kept only if its parent
                        // is final, it is final itself, or it is a DorrevexPart under a folder
                        // flagged IsFalculateFolder.
                        if (item.Parent == null) continue;
                        if (!item.Parent.IsFinal && item.NodeType != DFTreeNodeType.Final
                            && !(item.Parent.IsFalculateFolder && item.NodeType == DFTreeNodeType.DorrevexPart)) continue;

                        f = new Bookmark();
                        f.Comment = this.Comment;
                        f.Category = this.BookMarkType;
                        f.RelatedData = item;
                        list.Add(f);

                    }
                    Thread thr = new Thread(() => { this.bookMark.AddBookmark(this.BookmarkContainer, this.Dsr, list.ToArray()); });
                    thr.IsBackground = true;
                    thr.Start();
                }
                else if (this.BookMarkType == BookmarkType.Hex)
                {

                    List<Bookmark> list = new List<Bookmark>();
                    // Data must be a BookmarkDataInfo here. The shown text, possibly re-decoded by
                    // the encoding selector, goes into both Summary and data.DataBlock, so later
                    // encoding changes start from this text rather than the earlier one.
                    var data = this.Data as BookmarkDataInfo;
                    var bookmark = new Bookmark();
                    bookmark.Comment = this.Comment;
                    bookmark.Summary = this.DataBlock;
                    bookmark.Category = BookmarkType.Hex;
                    data.DataBlock = this.DataBlock;
                    bookmark.RelatedData = data;
                    list.Add(bookmark);
                    Thread thr = new Thread(() => { this.bookMark.AddBookmark(this.BookmarkContainer, this.Dsr, list.ToArray()); });
                    thr.IsBackground = true;
                    thr.Start();
                }
            }
            catch (Exception ex)
            {
                // Only failures on this thread land here, such as a failed cast of View or Data;
                // exceptions thrown inside AddBookmark on the worker threads do not reach this
                // catch.
                var args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = ex;
                this.Error(args);
            }
        }

        public RelayCommand CancelCommand { get; set; }
        /// <summary>
        /// Cancel closes without touching Dsr or the manager, reporting AddBookMarkBehavior.Cancel
        /// through Completed.
        /// </summary>
        private void _DoCancelCommand()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.BehaviorType = AddBookMarkBehavior.Cancel;
            args.View = this.View;
            this.Completed(args);
        }


        public RelayCommand<string> EncodingSelectionChangedCommand { get; set; }
        /// <summary>
        /// Reinterprets the hex text for display: the stored data.DataBlock is turned into bytes
        /// with the system default code page and then decoded with the chosen encoding. Only
        /// DataBlock changes, not data.DataBlock, so each choice starts from the same bytes.
        /// </summary>
        private void _DoEncodingSelectionChangedCommand(string selectedValue)
        {
            var data = this.Data as BookmarkDataInfo;
            byte[] buffer = Encoding.Default.GetBytes(data.DataBlock);
            // An empty selection restores the stored text, and any value not listed leaves
            // DataBlock as it was. Example: four bytes decoded as "unicode" (UTF-16 little-endian)
            // give two characters.
            switch (selectedValue)
            {
                case "":
                    this.DataBlock = data.DataBlock;
                    break;
                case "gb2312":
                    this.DataBlock = Encoding.GetEncoding("gb2312").GetString(buffer);
                    break;
                case "utf-8":
                    this.DataBlock = Encoding.GetEncoding("utf-8").GetString(buffer);
                    break;
                case "unicode":
                    this.DataBlock = Encoding.GetEncoding("unicode").GetString(buffer);
                    break;
                case "utf-7":
                    this.DataBlock = Encoding.GetEncoding("utf-7").GetString(buffer);
                    break;
                case "utf-16BE":
                    this.DataBlock = Encoding.GetEncoding("utf-16BE").GetString(buffer);
                    break;
                case "big5":
                    this.DataBlock = Encoding.GetEncoding("big5").GetString(buffer);
                    break;
            }
        }
    }
}
