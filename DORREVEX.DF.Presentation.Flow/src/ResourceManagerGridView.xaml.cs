/*
 * A WPF grid that lists the file entries (FileX) of one tree node in a case and turns row
 * selection into file-preview requests sent over the MvvmLight Messenger. Selection goes through a
 * gate flag and an async helper: a new selection closes the gate and builds a FileViewerMessage in
 * a callback, and the callback's finally block reopens the gate. The ItemsSource property callback
 * also reopens the gate after loading the inner grid. Check boxes, context-menu actions (bookmark,
 * export, E01 mirror, removing a logical disk) and upward navigation each ask shared logic
 * singletons to act, then broadcast refresh messages to the tree, grid and viewer.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Wpf.Control;
using GalaSoft.MvvmLight.Messaging;


using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Messages;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.PersistableService;

using DORREVEX.XDD.Control;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// ResourceManagerGridView.xaml 的交互逻辑
    /// </summary>
    public partial class ResourceManagerGridView : System.Wpf.Control.BaseUserControl, IViewControl
    {
        #region Fields
        /// <summary>
        /// Holds selected rows for the async preview callback; while a preview runs, later
        /// selections are pushed here instead of starting another callback.
        /// </summary>
        ListControlAysnHelper _listSelectedHandler = null;
        Case _Case;
        bool _isDistinct = false;
        object _itemSource;
        DORREVEX.XDD.Control.TreeView _ownerTreeView;
        /// <summary>
        /// Gate for GridView_OnSelectedChanged, false at construction, so selections are ignored
        /// until an ItemsSource has been assigned once; afterwards it is false only while a preview
        /// callback runs or the source is being swapped.
        /// </summary>
        protected bool _canChangeSelectedItem = false;
        #endregion
        #region DependencyProperty
        /// <summary>
        /// GridView ItemSource依赖属性
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                "ItemsSource",
                typeof(IEnumerable),
                typeof(DORREVEX.DF.Presentation.Flow.ResourceManagerGridView),
                new UIPropertyMetadata(new PropertyChangedCallback(
                    (c, e) => {
                        var thisItem = c as ResourceManagerGridView;

                        // Selection handling is switched off while the grid source is replaced.
                        // This keeps the selection events raised during the swap from starting
                        // previews. It is switched back on afterwards, also when no inner grid
                        // was found.
                        thisItem._canChangeSelectedItem = false;   

                        // Looks up the inner XDD GridView below this control; the source is pushed
                        // into it here rather than through a binding.
                        var grid = c.FindChildren<DORREVEX.XDD.Control.GridView>();
                        if (grid != null)
                        {
                            //清空网格预过滤的内容
                            grid.SearchText = string.Empty;
                            // A NewValue that is not an IEnumerable, or null, empties the inner
                            // grid.
                            grid.ItemsSource = (e.NewValue as IEnumerable);
                        }                         
                        thisItem._canChangeSelectedItem = true;   
                    })
                    )
                );
        /// <summary>
        /// GridView ColumnsSource依赖属性
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
              DependencyProperty.Register(
                  "ColumnsSource",
                  typeof(System.Collections.Generic.IEnumerable<DORREVEX.XDD.Control.IGridViewColumn>),
                  typeof(ResourceManagerGridView),
                  new UIPropertyMetadata(null));
        #endregion

        public ResourceManagerGridView()
        {
            InitializeComponent();
            _listSelectedHandler = new ListControlAysnHelper();
            // Each registration uses this control as the recipient, so these messages reach every
            // live instance.
            Messenger.Default.Register<ResourceManagerRefreshGridViewMessage>(this, _DoResourceManagerRefreshGridViewMessage);
            Messenger.Default.Register<RemoveDeviceMessage>(this, RemoveDevice);
            Messenger.Default.Register<ThirdMenuToShowAssociatedFileMessage>(this, HandlerThirdMenuToShowAssociatedFileMessage);
            Messenger.Default.Register<FileXCheckedChangedMessage>(this, FileXCheckedChangedFunc);
        }

        #region public Method
        /// <summary>
        /// 删除数据
        /// </summary>
        public override void DeleteDatas()
        {
        }
        #region Handler Message and UI Event 
        void RemoveDevice(RemoveDeviceMessage msg)
        {
            // Drops the tree item whose children were shown, so goback_Click and
            // gridBar_OnUpwardClick do nothing until a new owner is set.
            this.ItemsSourceOwner = null;

            if ((OwnerMultiView != null) && (OwnerMultiView.CurrentSelectedValue != null))
            {
                OwnerMultiView.CurrentSelectedValue = null;
                // The column collection is cleared in place through IList, so a ColumnsSource that
                // is set here has to implement IList.
                if (this.ColumnsSource != null)
                {
                    (this.ColumnsSource as IList).Clear();
                }
            }

            // Clears the pre-search data as well as the rows, so no filter from the removed device
            // carries over.
            if (this.gridView != null)
            {
                this.gridView.ClearPreSearchData();
                this.gridView.ItemsSource = null;
            }
        }
        void HandlerThirdMenuToShowAssociatedFileMessage(ThirdMenuToShowAssociatedFileMessage msg)
        {
            // A null or empty path list returns before anything is touched, keeping the current
            // selection.
            if (msg.Files == null)
                return;

            if (msg.Files.Any() == false)
                return;

            if (this.ItemsSource == null)
                return;

            // The old selection is cleared even when no path matches, so a list with only unknown
            // paths leaves nothing selected.
            this.gridView.SelectedItems.Clear();

            // Every item must be a FileX, or the cast throws. Example: rows A, B, C and Files [C,
            // X] select only C.
            foreach (var f in this.ItemsSource)
            {
                var file = (FileX)f;
                foreach (var item in msg.Files)
                {
                    // Plain string equality, so paths must match exactly, including case.
                    if (file.FullPath == item)
                    {
                        this.gridView.SelectedItems.Add(file);
                        break;
                    }
                }
            }
        }
        void FileXCheckedChangedFunc(FileXCheckedChangedMessage message)
        {
            // Checked state changed elsewhere; the bar's summary is updated first, then the rows
            // are redrawn.
            this.gridBar.UpdateChecked();
            this.gridView.Refresh();
        }
     
        public void SetSyncSelected(object obj)
        {
            // Assigning only when the item differs keeps the sync call from the owning MultiView
            // from setting the same row again.
            if (this.gridView.SelectedItem != obj)
            {
                this.gridView.SelectedItem = obj;
            }
        }
         void _DoResourceManagerRefreshGridViewMessage(ResourceManagerRefreshGridViewMessage message)
        {
            // The refresh is queued through BeginInvokeEx rather than run inline, so senders such
            // as CheckBox_Click finish before the grid redraws.
            ControlExtension.BeginInvokeEx(()=>
                {
                    this.gridView.Refresh();
                    this.gridBar.UpdateChecked();                     
                    // The count is read from the source of the grid the bar is attached to, cast
                    // to the XDD GridView.
                    this.gridBar.UpdateItemsSouceCount(((XDD.Control.GridView)(this.gridBar.GridView)).ItemsSource);
                });
        }
        #endregion
        #region Handler Function
        void GridView_OnSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            // Gate closed: during a swap or a running preview. The row is recorded only if the
            // helper reports it is running, otherwise the event is dropped.
            if (!_canChangeSelectedItem)
            {
                if (_listSelectedHandler.RunStatus)
                {
                    _listSelectedHandler.AddStackItem(e.NewItem);
                }
                return;
            }
            // The gate is closed before the callback starts and reopened only in its finally
            // block, so at most one preview build runs at a time.
            _canChangeSelectedItem = false;
            _listSelectedHandler.AddStackItem(e.NewItem);

            _listSelectedHandler.AsynHandlerEnd((item) =>
            {
                try
                {
                    FileX fx = item as FileX;
                    // A non-file row or an empty selection sends a DataBlockPreview with an empty
                    // path, which tells the viewer to show nothing.
                    if (fx == null)
                    {
                        FileViewerMessage emptyMessage = new FileViewerMessage();
                        emptyMessage.Path = string.Empty;
                        emptyMessage.ModuleToken = OwnerModuleToken;
                        emptyMessage.Type = FileViewerArgsType.DataBlockPreview;
                        ControlExtension.InvokeEx(() =>
                        {
                            Messenger.Default.Send(emptyMessage);
                        });
                        return;
                    }

                    // 计算Exifinfo
                    Dictionary<string, string> exifInfo = null;
                    // Exif data is stored on the entry only when reading succeeds; otherwise
                    // ExifInfoDic keeps its earlier value.
                    if (fx.TryReadExifInfo(ref exifInfo))
                    {
                        fx.ExifInfoDic = exifInfo;
                    }

                    FileViewerMessage message = new FileViewerMessage();
                    message.Type = FileViewerArgsType.DataBlockPreview;
                    message.Path = fx.FullPath;
                    message.DisplayPath = fx.DisplayPath;
                    // The extension is normalized with a leading dot. Example: " JPG " becomes
                    // ".jpg"; a blank extension leaves the message's Extension unset.
                    if (!fx.Extension.IsNullOrEmptyOrWhiteSpace())
                    {
                        message.Extension = "." + fx.Extension.ToLower().Trim();
                    }
                    message.ModuleToken = OwnerModuleToken;
                    message.FileX = fx;
                    // Entries marked as needing recovery have no readable path of their own, so
                    // the preview source is chosen by size.
                    if (fx.IsNeedRecovery)
                    {
                        // Below 62914560 (in the units of Size) the entry is recovered to a file
                        // and previewed by path; at or above it, it is streamed instead.
                        if (fx.Size < 62914560)
                        {
                            // Recovery runs only once per entry; a RecoveryPath that is already
                            // set is reused.
                            if (fx.RecoveryPath.IsNullOrEmptyOrWhiteSpace())
                            {
                                Case.RecoveryFile(fx);
                            }

                            message.Path = fx.RecoveryPath;
                        }
                        else
                        {
                            // Large entries keep FullPath as Path, but the viewer is told to read
                            // from the SysStream built over the entry.
                            message.Type = FileViewerArgsType.DataStreamPreview;
                            message.Stream = new DORREVEX.DF.DeviceService.SysStream(fx);
                        }
                    }


                    message.ModuleToken = OwnerModuleToken;
                    // Sending and the MultiView sync run through InvokeEx, because this callback
                    // is not on the UI thread.
                    ControlExtension.InvokeEx(() =>
                    {
                        Messenger.Default.Send(message);
                        if (OwnerMultiView != null)
                        {
                            OwnerMultiView.SetSyncSelected(item);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Failures are only logged; the finally block still reopens the gate, so one
                    // bad entry does not freeze selection.
                    System.LogHelper.Error("GridView_OnSelectedChanged:" + ex.Message, ex);
                }
                finally
                {
                    _canChangeSelectedItem = true;
                }
            });

            // Marks the selection event handled once the preview request has been started.
            e.Handled = true;
        }

        private void gridView_OnRowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            FileX item = this.gridView.GetSelectedValue() as FileX;
            if (item == null)
                return;

            // Plain files come from the examined device, so they are shown selected in Explorer
            // instead of being run; a deleted file through its recovered copy, and one with no
            // data on this machine not at all. Folders and other entries are opened by expanding
            // the parent tree node and selecting the entry there.
            if (item.Type == FileItemType.File)
            {
                string path = FileRecovery.RecoveryFile(item);
                if (path != null)
                {
                    // Explorer's "/select," switch with the quoted path opens the folder with the
                    // recovered file highlighted.
                    System.Diagnostics.Process.Start("Explorer.exe", "/select,\"" + path + "\"");
                }
                return;
            }

            if (OwnerTreeView == null)
                return;
            // The parent is expanded before the entry is selected, so its node is present in the
            // tree when selection is set.
            OwnerTreeView.Expand(item.Parent);
            OwnerTreeView.SetSelectedValue(item);
        }

        #endregion 

        #region   Properties
        /// <summary>
        /// GridView 层级
        /// </summary>
        public int SiblingIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 当前Case
        /// </summary>
        public Case Case
        {
            get { return _Case; }
            set { _Case = value; }
        }
        /// <summary>
        /// 是否不重复文件名(有问题)
        /// </summary>
        public bool IsDistinct
        {
            get { return _isDistinct; }
            set { _isDistinct = value; }
        }

        /// <summary>
        /// 当前数据项的所属树项
        /// </summary>
        public object ItemsSourceOwner
        {
            // goback_Click and gridBar_OnUpwardClick use this only when it is a DFTreeNode.
            get { return _itemSource; }
            set { _itemSource = value; }
        }
        /// <summary>
        /// 所属的树视图
        /// </summary>
        public DORREVEX.XDD.Control.TreeView OwnerTreeView
        {
            get { return _ownerTreeView; }
            set { _ownerTreeView = value; }
        }

        /// <summary>
        /// GridView ItemSource
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// GridView ColumnsSource
        /// </summary>
        public IEnumerable<DORREVEX.XDD.Control.IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<DORREVEX.XDD.Control.IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

         
         MultiView _ownerMultiView;
        /// <summary>
        /// 当前数据项的所属多视图项
        /// </summary>
        public MultiView OwnerMultiView
        {
            get { return _ownerMultiView; }
            set { _ownerMultiView = value; }
        }

        string  _ownerModuleToken;
        /// <summary>
        /// OwnerModuleToken
        /// </summary>
        public string OwnerModuleToken
        {
            // Copied into every FileViewerMessage built by the selection callback.
            get { return _ownerModuleToken; }
            set { _ownerModuleToken = value; }
        }
        #endregion 
        #endregion 
        #region Other UI Event
        /// <summary>
        /// 勾选文件节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = e.Source as CheckBox;
            var lastFileXItem = (checkBox.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as FileX;
            var value = checkBox.IsChecked;
            var selectedItems = this.gridView.SelectedItems;
 
            // The clicked row is always set, whatever keys are held.
            DFTreeNodeLogic.Single.SetChecked(lastFileXItem, value.Value);   
            // Shift spreads checking and unchecking to all other selected rows; Ctrl spreads only
            // checking. Example: three rows selected, unchecking one with Ctrl held changes only
            // that row, with Shift all three.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)
                || (value.Value && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))))
            {

                foreach (FileX item in selectedItems)
                {
                    if (item == lastFileXItem)
                        continue;
                    DFTreeNodeLogic.Single.SetChecked(item, value.Value);     
                }      
            }

            // The tree and grid are told to refresh through messages, and the bar here is updated
            // directly.
            ResourceManagerRefreshTreeMessage treeMessage = new ResourceManagerRefreshTreeMessage();
            Messenger.Default.Send(treeMessage);
            ResourceManagerRefreshGridViewMessage gridMessage = new ResourceManagerRefreshGridViewMessage();
            Messenger.Default.Send(gridMessage);
            this.gridBar.UpdateChecked();   
        }

        private void bookmark_click(object sender, RoutedEventArgs e)
        {
            InvokeArgs args = new InvokeArgs();
            // Data is the selected row, which may be null; the checked set below is taken from the
            // whole file system tree.
            args["Data"] = this.gridView.GetSelectedValue();
            args["Type"] = BookmarkType.FileX;
            args["SourceType"] = AddBookMarkSourceType.FileSystemTree;
            // Checked nodes are cast to FileX, so every checked node in the tree must be a FileX.
            List<DORREVEX.DF.Domain.FileX> items = this.Case.FileSystemTree.GetNodes(f => f.Checked == true, true).Cast<DORREVEX.DF.Domain.FileX>().ToList();

            args["FileXItems"] = items;
            args["Count"] = items.Count;
            AddBookMarkLogic.Single.Execute(Case, this, args);
        }

        private void goback_Click(object sender, RoutedEventArgs e)
        {

            // Goes one level up by selecting the owner node's parent in the owner tree, the same
            // steps as gridBar_OnUpwardClick.
            var ownerNode = this.ItemsSourceOwner as DFTreeNode;

            if (ownerNode == null)
                return;
            // At a root node (no Parent) or with no owner tree, nothing happens.
            if ((OwnerTreeView == null) || (ownerNode.Parent == null))
                return;
            OwnerTreeView.SetSelectedValue(ownerNode.Parent);




        }

        private void mirror_click(object sender, RoutedEventArgs e)
        {
        }
        #endregion 
        #region Utility
        /// <summary>
        /// 移除选择的逻辑磁盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void remove_click(object sender, RoutedEventArgs e)
        {
            var item = this.gridView.GetSelectedValue() as FileX;
            if (item == null)
                return;
            // Only logical disks can be removed; any other selected entry is ignored.
            if (!ResourceManagerLogic.Single.IsLogicDisk(item))
                return;
            // After the device is removed, both resource-manager and auto-forensics views are told
            // to refresh and the file viewer is cleared, so no view keeps showing the removed
            // data.
            Case.RemoveDevices(item);
            ResourceManagerRefreshTreeMessage treeMessage = new ResourceManagerRefreshTreeMessage();
            Messenger.Default.Send(treeMessage);
            ResourceManagerRefreshGridViewMessage gridMessage = new ResourceManagerRefreshGridViewMessage();
            Messenger.Default.Send(gridMessage);
            AutoForensicsManagerRefreshTreeMessage autoTreeMessage = new AutoForensicsManagerRefreshTreeMessage();
            Messenger.Default.Send(autoTreeMessage);
            AutoForensicsManagerRefreshGridViewMessage autoGridMessage = new AutoForensicsManagerRefreshGridViewMessage();
            Messenger.Default.Send(autoGridMessage);
            FileViewerMessage clearMessage = new FileViewerMessage();
            clearMessage.Behavior = FileViewerMessageBehavior.Clear;
            Messenger.Default.Send(clearMessage);
        }

        /// <summary>
        /// Only the tree is refreshed here; the bar raising this event has already updated the
        /// grid's check boxes.
        /// </summary>
        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {
            ResourceManagerRefreshTreeMessage message = new ResourceManagerRefreshTreeMessage();
            Messenger.Default.Send(message);  
        }
        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {

            var ownerNode = this.ItemsSourceOwner as DFTreeNode;

            if (ownerNode == null)
                return;
            if ((OwnerTreeView == null) || (ownerNode.Parent == null))
                return;
            OwnerTreeView.SetSelectedValue(ownerNode.Parent);
        }
        private void outPut_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
                return;

            if (item.Tag == null)
                return;

            InvokeArgs args = new InvokeArgs();
            FileX itemfileX = this.gridView.GetSelectedValue() as FileX;
            // The export gets all checked nodes of the case tree, plus the selected row as Data
            // when it is a FileX.
            List<DFTreeNode> items = this.Case.FileSystemTree.GetNodes(f => f.Checked == true, true).ToList();

            if (itemfileX != null)
            {
                args["Data"] = itemfileX;
            }
            args["Items"] = items;
            args["CheckedCount"] = items.Count;

            // The menu item's Tag picks the pair: "Dataoutput" exports data by path, "Fileoutput"
            // exports files as FileX.
            if (item.Tag.ToString() == "Dataoutput")
            {
                args["ExportType"] = ResourceExportType.Data;
                args["Type"] = ResourceOutPutType.Path;
            }
            else if (item.Tag.ToString() == "Fileoutput")
            {
                args["ExportType"] = ResourceExportType.File;
                args["Type"] = ResourceOutPutType.FileX;
            }

            ResourceOutPutLogic.Single.Execute(Case, this, args);
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            FileX item = this.gridView.GetSelectedValue() as FileX;
            if (item == null)
                return;
            

            var owner = sender as ContextMenu;
            List<string> tags = new List<string>();

            // With a FileX row selected, Bookmark is always enabled; items whose tag is not in
            // this list are disabled by ContextMenuHelper.
            tags.Add("Bookmark");

            // Export entries are enabled only for plain files and special files.
            if ((item.Type == FileItemType.File) || (item.Type == FileItemType.SpecialFile))
            {
                tags.Add("Fileoutput");
                tags.Add("Dataoutput");
            }


            // E01Mirror is enabled for a selected file, or for any selection while a checked file
            // exists in the tree. Example: a selected folder with one checked file enables
            // Bookmark and E01Mirror.
            if (item.Type == FileItemType.File)
            {
                tags.Add("E01Mirror");
            }
            else if (Case.FileSystemTree.GetNodes(c => (c.Checked == true) , false).Any(p => ((FileX)(object)p).Type == FileItemType.File))
            {
                tags.Add("E01Mirror");
            }

            ContextMenuHelper.SetMenuItemEmabled(owner.Items, tags);



        }

        private void e01_Click(object sender, RoutedEventArgs e)
        {
            var f = gridView.GetSelectedValue() as FileX;
            if (f == null)
                return;
            InvokeArgs invokeArgs = new InvokeArgs();
            invokeArgs["SelectionFileX"] = f;
            // The mirror logic gets the selected row and the number of checked nodes counted by
            // the case tree.
            invokeArgs["CheckedCount"] = Case.FileSystemTree.GetSubNodeCount(n => n.Checked == true);

            E01MirrorLogic.Single.Execute(Case, this, invokeArgs);
        }
        #endregion 

    }
}
