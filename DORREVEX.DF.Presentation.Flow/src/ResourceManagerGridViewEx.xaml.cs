/*
 * Shows tree nodes in a DevExpress grid with a search bar, keeps their checked state in step with
 * the owning tree view and with each node's ProxyFileX, and sends row selections to the file
 * viewer as FileViewerMessage through the MvvmLight messenger. The constructor subscribes to
 * refresh and checked-changed messages, and their handlers update check states before refreshing
 * the grid and bar through BeginInvokeEx. Bookmark, export and E01 mirror actions collect checked
 * FileEntity nodes from the case collection chosen by OwnerModuleToken and hand them in an
 * InvokeArgs to a logic singleton. Those actions expect Case and OwnerModuleToken to be set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.PythonInterface;
using System.Data;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.IO;
using System.Wpf.Control;
using Microsoft.Win32;
using System.CodeDom;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for ResourceManagerGridViewEx.xaml
    /// </summary>
    public partial class ResourceManagerGridViewEx : BaseUserControl, IViewControl
    {
        /// <summary>
        /// 案件
        /// </summary>
        private Case _Case = null;
        public Case Case
        {
            get { return _Case; }
            set { _Case = value; }
        }

        /// <summary>
        /// 是否不同
        /// </summary>
        private Boolean _isDistinct = false;
        public Boolean IsDistinct
        {
            get { return _isDistinct; }
            set { _isDistinct = value; }
        }

        private object _itemSourceOwner = null;
        public object ItemsSourceOwner
        {
            get { return _itemSourceOwner; }
            set { _itemSourceOwner = value; }
        }

        /// <summary>
        /// 所属的树视图
        /// </summary>
        private DORREVEX.XDD.Control.TreeView _ownerTreeView = null;
        public DORREVEX.XDD.Control.TreeView OwnerTreeView
        {
            get { return _ownerTreeView; }
            set { _ownerTreeView = value; }
        }

        /// <summary>
        /// A null new value is ignored, so the grid keeps showing the previous items. Assigning the
        /// same reference again is also skipped. Any other value becomes the grid's source, and the
        /// grid's _isSearchSource flag and the bar's search text are reset so a search typed
        /// against the old source does not carry over.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ResourceManagerGridViewEx), new UIPropertyMetadata((s, i) =>
        {
            var view = s as ResourceManagerGridViewEx;
            if (view == null) return;
            if (i.NewValue == null) return;
            var o = i.NewValue as IEnumerable;
            if (view.gridView.ItemsSource == o) return;
            view.gridView.ItemsSource = o;
            view.gridView._isSearchSource = false;
            view.gridBar.SearchText = "";
        }));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }



        /// <summary>
        /// No change callback is registered, so setting ColumnsSource only stores the value and
        /// does not rebuild the grid.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register
            (
                "ColumnsSource",
                typeof(IEnumerable<IGridViewColumn>),
                typeof(ResourceManagerGridViewEx),
                new UIPropertyMetadata(null)
            );
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        /// <summary>
        /// 所属的宿主
        /// </summary>
        private DORREVEX.DF.Presentation.ViewControl.MultiView _ownerMultiView;
        public DORREVEX.DF.Presentation.ViewControl.MultiView OwnerMultiView
        {
            get { return _ownerMultiView; }
            set { _ownerMultiView = value; }
        }

        /// <summary>
        /// 所属模块主键
        /// </summary>
        private string _ownerModuleToken;
        public string OwnerModuleToken
        {
            get { return _ownerModuleToken; }
            set { _ownerModuleToken = value; }
        }


        public ResourceManagerGridViewEx()
        {
            InitializeComponent();

            // Both subscriptions use this control as the recipient, so the messenger routes
            // refresh and tree checked-changed messages to this instance's handlers.
            Messenger.Default.Register<ResourceManagerRefreshGridViewMessage>(this, _DoResourceManagerRefreshGridViewMessage);

            Messenger.Default.Register<FileXCheckedChangedMessage>(this, DoCheckedChangedMessage);      //监听树视图节点状态改变消息
        }

        /// <summary>
        /// Double-clicking a row steps into it: rows that are plain files are ignored, while for a
        /// folder-like row the tree expands the row's parent and selects the row itself.
        /// </summary>
        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            var flieEntity = gridView.GetSelectedValue() as FileEntity;
            if (flieEntity == null) return;
            if (flieEntity.ProxyFileX.Type == FileItemType.FILE) return;
            if (OwnerTreeView != null)
            { 
                OwnerTreeView.Expand(flieEntity.Parent);
                OwnerTreeView.SetSelectedValue(flieEntity);
            }
        }


        /// <summary>
        /// Copies Checked from every FileEntity in the message's node collection onto its
        /// ProxyFileX. It then queues a refresh of the grid, the bar's checked count and its item
        /// count on the dispatcher. A message without a NodeCollection still triggers the refresh.
        /// </summary>
        private void _DoResourceManagerRefreshGridViewMessage(ResourceManagerRefreshGridViewMessage message)
        {
            var allCheckedNodes = message?.SelectedValue as NodeCollection;

            UpdateProxyFileX(allCheckedNodes?.ToList());

            ControlExtension.BeginInvokeEx(() =>
            {
                gridView.Refresh();
                gridBar.UpdateChecked();
                gridBar.UpdateItemsSouceCount(gridBar.GridView.ItemsSource);
                // Clearing the search text and then restoring the old text changes it twice, so
                // anything that reacts to a search change runs again with the same text against
                // the refreshed rows.
                String oldContent = gridBar.GridView.SearchText;
                gridBar.GridView.SearchText = String.Empty;
                gridBar.GridView.SearchText = oldContent;
            });
        }


        public void SetSyncSelected(Object obj)
        {
            gridView.SelectedItem = obj;
        }

        /// <summary>
        /// Turns the newly selected row into a FileX for the viewer: a FileX is used directly, a
        /// FileEntity gives its ProxyFileX, and image-analysis or video-time items become a new
        /// FileX pointing at a file on disk. Nothing is sent when the selection is null or the
        /// control is not visible.
        /// </summary>
        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.NewItem == null) return;
            if (!IsVisible) return;

            FileViewerMessage FileViewerLinkMessage = new FileViewerMessage();
            FileX current = null;
            if (e.NewItem is FileX)
            {
                current = e.NewItem as FileX;
            }
            else if (e.NewItem is ImageDeepAnalysisEntity)
            {
                var item = e.NewItem as ImageDeepAnalysisEntity;
                if (item != null)
                {
                    current = new FileX();
                    current.FullPath = item.ImagePath;
                    current.DisplayPath = item.FileName;
                    current.Type = FileItemType.FILE;
                    current.Name = item.FileName;
                    // Of the row types handled here, only image-analysis items carry the case
                    // workspace in the message.
                    FileViewerLinkMessage.WorkSpace = Case?.WorkSpace;
                }
            }
            else if (e.NewItem is FileEntity)
            {
                current = (e.NewItem as FileEntity).ProxyFileX;
            }
            else if (e.NewItem is VideoTimeInfo)
            {
                var item = e.NewItem as VideoTimeInfo;
                if (item != null)
                {
                    current = new FileX();
                    current.FullPath = item.SavePath;
                    current.DisplayPath = item.SavePath;
                    current.Type = FileItemType.FILE;
                    // FileInfo.Name is the last path segment, so a SavePath of C:\out\clip.mp4
                    // gives the name clip.mp4.
                    current.Name = new FileInfo(item.SavePath).Name;
                }
            }

            // Row types that are not handled still send a RESOURCE message with an empty path, so
            // the viewer is told there is nothing to show.
            if (current == null)
            {
                FileViewerMessage FileViewerMessage = new FileViewerMessage();
                FileViewerMessage.Path = String.Empty;
                FileViewerMessage.ModuleToken = OwnerModuleToken;
                FileViewerMessage.Type = FileViewerArgsType.RESOURCE;
                Messenger.Default.Send(FileViewerMessage);
                return;
            }

            FileViewerLinkMessage.Type = FileViewerArgsType.RESOURCE;
            FileViewerLinkMessage.Path = current.FullPath;
            FileViewerLinkMessage.DisplayPath = current.DisplayPath;
            if (!TypeExtension.IsNullOrEmptyOrWhiteSpace(current.Extension))
            {
                // The extension is lower-cased, trimmed and given a leading dot, so " JPG" becomes
                // ".jpg".
                FileViewerLinkMessage.Extension = "." + current.Extension.ToLower().Trim();
            }
            FileViewerLinkMessage.ModuleToken = OwnerModuleToken;
            FileViewerLinkMessage.FileX = current;
            // Files that need recovery are split by size. The limit 62914560 equals 60 × 1024 ×
            // 1024 bytes, and files at or above it are sent as a STREAM wrapped in SysStream.
            // Smaller files are recovered through the case only when no RecoveryPath exists yet,
            // and the viewer is then pointed at the recovered copy instead of FullPath.
            if (current.IsNeedRecovery)
            {
                if (current.Size >= 62914560L)
                {
                    FileViewerLinkMessage.Type = FileViewerArgsType.STREAM;
                    FileViewerLinkMessage.Stream = new SysStream(current);
                }
                else
                {
                    if (TypeExtension.IsNullOrEmptyOrWhiteSpace(current.RecoveryPath))
                    {
                        Case.RecoveryFile(current);
                    }
                    FileViewerLinkMessage.Path = current.RecoveryPath;
                }
            }
            FileViewerLinkMessage.ModuleToken = OwnerModuleToken;
            Messenger.Default.Send(FileViewerLinkMessage);

            if (OwnerMultiView != null)
            {
                // The host multi-view is given the original row object, not the derived FileX, so
                // its other views can select the same item.
                OwnerMultiView.SetSyncSelected(e.NewItem);    //同步选中位置信息
            }
        }

      

        /// <summary>
        /// A row checkbox click applies the new state to the clicked FileEntity through
        /// DFTreeNodeLogic and to its ProxyFileX. With Shift held, or with Ctrl held while
        /// checking, the same state is applied to every other selected row. Ctrl while unchecking
        /// therefore affects only the clicked row.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = e.Source as CheckBox;
            // The checkbox's DataContext is the grid's cell data, and the row object behind it is
            // cast to FileEntity.
            FileEntity entity = (cb.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as FileEntity;
            DFTreeNodeLogic.Single.SetChecked(entity, cb.IsChecked.Value);
            FileX proxy = entity?.ProxyFileX;

            if (proxy != null)
            {
                proxy.Checked = cb.IsChecked.Value;
            }

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) || (cb.IsChecked.Value && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))))
            {
                var g = gridView.SelectedItems.GetEnumerator();
                while (g.MoveNext())
                {
                    //多选状态下，当前选中的所有项同步勾选状态
                    FileEntity n = g.Current as FileEntity;
                    if (n == entity) continue;
                    DFTreeNodeLogic.Single.SetChecked(n, cb.IsChecked.Value);
                    FileX p = n?.ProxyFileX;
                    if (p == null) continue;
                    p.Checked = cb.IsChecked.Value;
                }
            }

            // After the states change, the tree and the grid are refreshed and the bar recounts
            // checked rows, so all three show the new check marks.
            if (OwnerTreeView != null)
            {
                OwnerTreeView.Refresh();
            }
            gridView.Refresh();
            gridBar.UpdateChecked();
        }


       
        /// <summary>
        /// Only asks the tree, through a message, to refresh after the bar's check-all changes. The
        /// grid itself is not touched here.
        /// </summary>
        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {
            ResourceManagerRefreshTreeMessage message = new ResourceManagerRefreshTreeMessage();
            Messenger.Default.Send(message);
        }

        /// <summary>
        /// Moves the tree selection to the parent of ItemsSourceOwner. Nothing happens when the
        /// owner is not a DFTreeNode or is already a root.
        /// </summary>
        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            var instn = ItemsSourceOwner as DFTreeNode;
            if (instn != null && instn.Parent != null)
            {
                if (OwnerTreeView != null)
                {
                    OwnerTreeView.SetSelectedValue(instn.Parent);
                }
            }
        }


        /// <summary>
        /// Creates a new bookmark for the selected FileEntity's file. It also passes the count and
        /// the ProxyFileX values of every checked FileEntity found under the module's root
        /// collection. Rows of other types do nothing.
        /// </summary>
        private void bookmark_click(Object sender, RoutedEventArgs e)
        {
            
            var param = new InvokeArgs();

            if (gridView.SelectedItem != null && gridView.SelectedItem is FileEntity)
            {
                param["Data"] = (gridView.SelectedItem as FileEntity).ProxyFileX;
                param["Type"] = BookmarkType.New;
                param["SourceType"] = AddBookMarkSourceType.FileSystemTree;
                var Nodes = GetRootNodes().GetNodes(i => i.Checked == true && i is FileEntity, true);
                param["Count"] = Nodes.Count();
                param["FileXItems"] = Nodes.Select(p => (p as FileEntity).ProxyFileX);
                AddBookMarkLogic.Single.Execute(Case, this, param);
            } 

        }





        /// <summary>
        /// 输出按钮
        /// </summary>
        private void outPut_Click(Object sender, RoutedEventArgs e)
        {
            var editElement = sender as MenuItem;
            var param = new InvokeArgs();
            String value = "";

            // Export needs a FileEntity selected and a menu item whose Tag names the export kind.
            // Otherwise the handler returns without calling the export logic.
            if (gridView.SelectedItem == null || !(gridView.SelectedItem is FileEntity))
            {
                return;
            }
            if (editElement != null)
            {
                value = editElement.Tag.ToString(); 
            } 
            if (String.IsNullOrWhiteSpace(value))
            {
                return;
            } 
            param["Data"] = (gridView.SelectedItem as FileEntity).ProxyFileX;
           
            // A Tag other than the two names checked here leaves ExportType unset, but the export
            // logic is still called.
            if (value == "Dataoutput")
            {
                param["ExportType"] = ResourceExportType.Data;
            }
            else if (value == "Fileoutput")
            {
                param["ExportType"] = ResourceExportType.File;
            }
            
            // As with bookmarks, the checked FileEntity nodes are gathered from the whole module
            // collection, not only from the grid's current rows.
            var nodes = GetRootNodes().GetNodes(i => i.Checked == true && i is FileEntity, true);
            param["CheckedCount"] = nodes.Count();
            param["Items"] = nodes.Select(p => (p as FileEntity).ProxyFileX);
            param["Type"] = ResourceOutPutType.FileX;
            ResourceOutPutLogic.Single.Execute(Case, this, param); 
        }


        /// <summary>
        /// Builds the list of menu item names passed to ContextMenuHelper each time the menu opens.
        /// Bookmark and Dataoutput are always listed, Fileoutput only for VIRTUAL or FILE rows, and
        /// E01Mirror for a FILE row or, for other rows, when any checked FileEntity in the module
        /// is a FILE. Without a FileEntity selected, the menu is left as it was.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        { 
            var flieEntity = gridView.GetSelectedValue() as FileEntity;
            if (flieEntity == null)  return;

            var contextMenu = sender as ContextMenu;
            List<string> disItems = new List<string>();
            disItems.Add("Bookmark");//书签
            disItems.Add("Dataoutput");//数据输出
            if (flieEntity.ProxyFileX.Type == FileItemType.VIRTUAL || flieEntity.ProxyFileX.Type == FileItemType.FILE)
            {
                disItems.Add("Fileoutput");//文档输出
            }
            if (flieEntity.ProxyFileX.Type == FileItemType.FILE)
            {
                disItems.Add("E01Mirror");//镜像
            }
            else if (GetRootNodes().GetNodes(i => i.Checked == true && i is FileEntity, false).Any(p => (p as FileEntity).ProxyFileX.Type == FileItemType.FILE))
            {
                disItems.Add("E01Mirror");//镜像
            }
            ContextMenuHelper.SetMenuItemEmabled(contextMenu.Items, disItems);
        }


        /// <summary>
        /// 获取所有的复核树根节点
        /// </summary>
        private IEnumerable<DFTreeNode> GetRootNodes()
        {
            // Picks the case collection that belongs to the owning module. Modules that are not
            // listed get an empty list, so their actions see zero checked nodes.
            if (OwnerModuleToken.Equals(ModuleLinkedToken.FileClassification))
            {
                return Case.ClassificationFiles;
            }
            else if (OwnerModuleToken.Equals(ModuleLinkedToken.FileFilter))
            {
                return Case.FileFilterResult;
            }
            else if (OwnerModuleToken.Equals(ModuleLinkedToken.FileEncryptFileAnalysis))
            {
                return Case.EncryptFiles;
            }
            else if (OwnerModuleToken.Equals(ModuleLinkedToken.VideoSection))
            {
                return Case.VideoSectionTree;
            }
            else if (OwnerModuleToken.Equals(ModuleLinkedToken.VideoTimeAnalysis))
            {
                return Case.VideoTimeAnalysisResult;
            }
            else if (OwnerModuleToken.Equals(ModuleLinkedToken.ImageDeepAnalysis))
            {
                return Case.ImageDeepAnalysisResult;
            }
            else
            {
                return new List<DFTreeNode>();
            }
        }


        /// <summary>
        /// Starts the E01 mirror for the selected FileEntity's file and passes the number of
        /// checked FileEntity nodes in the module's collection.
        /// </summary>
        private void e01_Click(object sender, RoutedEventArgs e)
        {
            if (gridView.SelectedItem != null)
            {
                var flieEntity = gridView.SelectedItem as FileEntity;
                if (flieEntity != null)
                {
                    InvokeArgs args = new InvokeArgs();
                    args["SelectionFileX"] = flieEntity.ProxyFileX;

                    args["CheckedCount"] = this.GetRootNodes().GetNodeCount(i => i.Checked == true && i is FileEntity);
                    E01MirrorLogic.Single.Execute(Case, this, args);
                }
            } 
        }



        #region 外部消息处理

        /// <summary>
        /// When a tree item's check state changes, every grid FileEntity whose ProxyFileX is that
        /// same object, compared by reference, takes the item's Checked value. A null Checked
        /// (mixed state) is skipped.
        /// </summary>
        private void DoCheckedChangedMessage(FileXCheckedChangedMessage message)
        {
            if (message.ChangedItem != null && gridView.ItemsSource != null)
            {
                var updateItemsSource = gridView.ItemsSource.GetEnumerator();
                while (updateItemsSource.MoveNext())
                {
                    //修改的treenode的状态在grid中同步修改
                    var node = updateItemsSource.Current as FileEntity;
                    if (node == null) continue;
                    if (!ReferenceEquals(node.ProxyFileX, message.ChangedItem))
                        continue;
                    var state = (message.ChangedItem as DFTreeNode).Checked;
                    if (!state.HasValue) continue;
                    DFTreeNodeLogic.Single.SetChecked(node, state.Value);
                }
            }
            // The refresh is queued even when no row matched, so the bar's checked count is
            // recalculated after every message.
            ControlExtension.BeginInvokeEx(() => {
                gridView.Refresh();
                gridBar.UpdateChecked();
            });
        }



        #endregion


        /*
         * 递归更新treenode
         */
        private void UpdateProxyFileX(List<DFTreeNode> nodeList)
        {
            // A null list does nothing. FileEntity nodes copy their Checked onto their ProxyFileX
            // and are not descended into. Any other node is recursed through its child Nodes, so
            // only FileEntity leaves under folder-type nodes are updated.
            if (nodeList != null)
            {
                foreach (DFTreeNode node in nodeList)
                {
                    if (node as FileEntity != null)
                    {
                        if ((node as FileEntity).ProxyFileX != null)
                        {
                            (node as FileEntity).ProxyFileX.Checked = (node as FileEntity).Checked;
                        }
                    }
                    else
                    {
                        UpdateProxyFileX(node.Nodes.ToList());
                    }
                }
            }
        }

    }
}
