/*
 * A WPF user control that lists thumbnail-analysis results in a grid and links that grid to an
 * owning tree view, a multi-view and a file viewer through MVVM Light messages. Selecting a row
 * resolves a FileX, either directly or through a SecretFile's proxy, and broadcasts a
 * FileViewerMessage tagged with OwnerModuleToken. Double-click and the upward button move the
 * owner tree's selection instead. Checkbox clicks update checked state through DFTreeNodeLogic,
 * optionally across the selected rows, then broadcast refresh messages that this control also
 * listens for. Case, OwnerTreeView, OwnerMultiView and OwnerModuleToken come from outside, and
 * Case must be set before the recovery, bookmark or report paths run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Presentation.ViewControl;
using System.Wpf.Control;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for ThumbFileAnalysisManagerGridView.xaml
    /// </summary>
    public partial class ThumbFileAnalysisManagerGridView : BaseUserControl, IViewControl
    {
        private Case _Case;
        public Case Case
        {
            get { return _Case; }
            set { _Case = value; }
        }

        private bool isDistinct;
        public bool IsDistinct
        {
            get { return isDistinct; }
            set { isDistinct = value; }
        }

        /// <summary>
        /// Only read by the upward button, which expects a DFTreeNode here and moves to its parent.
        /// </summary>
        private object itemsSourceOwner;
        public object ItemsSourceOwner
        {
            get { return itemsSourceOwner; }
            set { itemsSourceOwner = value; }
        }

        private DORREVEX.XDD.Control.TreeView ownerTreeView;
        public DORREVEX.XDD.Control.TreeView OwnerTreeView
        {
            get { return ownerTreeView; }
            set { ownerTreeView = value; }
        }

        /// <summary>
        /// Hides the base ItemsSource with its own registration, with a null default and no change
        /// callback.
        /// </summary>
        public new static readonly DependencyProperty ItemsSourceProperty =
             DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(ThumbFileAnalysisManagerGridView), new UIPropertyMetadata(null));
        public new System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ColumnsSourceProperty =
                DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(ThumbFileAnalysisManagerGridView), new UIPropertyMetadata(null));
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        private MultiView ownerMultiView;
        public MultiView OwnerMultiView
        {
            get { return ownerMultiView; }
            set { ownerMultiView = value; }
        }

        private string ownerModuleToken;
        public string OwnerModuleToken
        {
            get { return ownerModuleToken; }
            set { ownerModuleToken = value; }
        }

        public override void DeleteDatas()
        {
        }

        /// <summary>
        /// Lets another view push its selection into this grid so the views stay in step.
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            gridView.SelectedItem = obj;
        }

        public ThumbFileAnalysisManagerGridView()
        {
            InitializeComponent();
            // Registered on the shared default messenger keyed to this instance, so any
            // ThumbFileAnalysisRefreshGridViewMessage refreshes the grid, including the one
            // CheckBox_Click sends.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<ThumbFileAnalysisRefreshGridViewMessage>(this, (message) => _DoThumbFileAnalysisRefreshGridViewMessage(message));
        }

        private void _DoThumbFileAnalysisRefreshGridViewMessage(ThumbFileAnalysisRefreshGridViewMessage message)
        {
            gridView.Refresh();
        }

        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            // Stops silently when the owner is not a DFTreeNode, is already a root, or no tree is
            // attached.
            DFTreeNode node = ItemsSourceOwner as DFTreeNode;

            if (node == null)
                return;

            if (node.Parent == null)
                return;

            if (OwnerTreeView == null)
                return;

            node = node.Parent;

            OwnerTreeView.SetSelectedValue(node);
        }

        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {
        }

        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (OwnerTreeView != null)
            {
                // Double-click opens the row by selecting the grid's current value in the owner
                // tree; without a tree nothing happens.
                OwnerTreeView.SetSelectedValue(gridView.GetSelectedValue());
            }
        }

        private void GridView_OnSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            FileX fileX = null;

            // A cleared selection or a hidden control returns before any message is sent.
            if (e.NewItem == null)
                return;

            if (!this.IsVisible)
                return;

            if (e.NewItem is FileX)
            {
                fileX = e.NewItem as FileX;
            }
            else if (e.NewItem is SecretFile)
            {
                fileX = ((SecretFile)e.NewItem).ProxyFileX;
            }

            // Rows that are neither FileX nor SecretFile, or a SecretFile without a proxy, send an
            // empty Path so this module's viewer gets no file.
            if (fileX == null)
            {
                FileViewerMessage fileViewerMsgNull = new FileViewerMessage();
                fileViewerMsgNull.Path = string.Empty;
                fileViewerMsgNull.ModuleToken = this.OwnerModuleToken;
                fileViewerMsgNull.Type = FileViewerArgsType.Default;
                Messenger.Default.Send<FileViewerMessage>(fileViewerMsgNull);
                return;
            }

            var message = new FileViewerMessage();
            message.Type = FileViewerArgsType.Default;
            message.Path = fileX.FullPath;
            message.DisplayPath = fileX.DisplayPath;

            if (!string.IsNullOrWhiteSpace(fileX.Extension))
            {
                // Lowered before trimming and dotted, so an Extension of " JPG" becomes ".jpg".
                message.Extension = "." + fileX.Extension.ToLower().Trim();
            }
            message.ModuleToken = this.OwnerModuleToken;
            message.FileX = fileX;

            // Files needing recovery at 62,914,560 bytes (60 MiB) or more go to the viewer as a
            // stream over the FileX; smaller ones are recovered to disk only while RecoveryPath is
            // blank, then Path is swapped for RecoveryPath while DisplayPath keeps the original.
            if (fileX.IsNeedRecovery)
            {
                if (fileX.Size >= 1024 * 1024 * 60)
                {
                    message.Type = FileViewerArgsType.Stream;
                    message.Stream = new SysStream(fileX);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(fileX.RecoveryPath))
                    {
                        this.Case.RecoveryFile(fileX);
                    }
                    message.Path = fileX.RecoveryPath;
                }
            }

            Messenger.Default.Send<FileViewerMessage>(message);
            if (this.OwnerMultiView != null)
            {
                // Passes the same new item to the multi-view so its other views follow this
                // selection.
                this.OwnerMultiView.SetSyncSelected(((CurrentItemChangedEventArgs)e).NewItem);
            }
        }

        /// <summary>
        /// The row's DFTreeNode is taken from the clicked cell's data context, and the clicked node
        /// is set first. With either Shift key held, the same state goes to every selected row.
        /// With Ctrl held, it spreads only when checking, never when unchecking. The clicked node
        /// is skipped in those loops so it is not set twice.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

            CheckBox checkBox = e.Source as CheckBox;

            DFTreeNode clickedNode = ((checkBox.DataContext as EditGridCellData).RowData.Row) as DFTreeNode;

            DFTreeNodeLogic.Single.SetChecked(clickedNode, checkBox.IsChecked.Value);

            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                foreach (object item in gridView.SelectedItems)
                {
                    DFTreeNode node = item as DFTreeNode;
                    if (node != clickedNode)  //避免重复设置
                        DFTreeNodeLogic.Single.SetChecked(node, checkBox.IsChecked.Value);
                }
            }
            else if (Keyboard.IsKeyDown(Key.RightShift))
            {
                foreach (object item in gridView.SelectedItems)
                {
                    DFTreeNode node = item as DFTreeNode;
                    if (node != clickedNode)
                        DFTreeNodeLogic.Single.SetChecked(node, checkBox.IsChecked.Value);
                }
            }
            else if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && checkBox.IsChecked.Value)
            {
                foreach (object item in gridView.SelectedItems)
                {
                    DFTreeNode node = item as DFTreeNode;
                    if (node != clickedNode)
                        DFTreeNodeLogic.Single.SetChecked(node, checkBox.IsChecked.Value);
                }
            }

            // The tree message lets the tree redraw check marks; the grid message comes back to
            // this control's own registration and refreshes the grid.
            ThumbFileAnalysisRefreshTreeMessage treeMessage = new ThumbFileAnalysisRefreshTreeMessage();
            ThumbFileAnalysisRefreshGridViewMessage gridViewMessage = new ThumbFileAnalysisRefreshGridViewMessage();

            //发送刷新树节点状态消息
            Messenger.Default.Send<ThumbFileAnalysisRefreshTreeMessage>(treeMessage);
            Messenger.Default.Send<ThumbFileAnalysisRefreshGridViewMessage>(gridViewMessage);

            // Runs after the messages so the bar's all-checked state reflects the updated nodes.
            this.gridBar.UpdateChecked();
        }

        private void bookmark_click(object sender, RoutedEventArgs e)
        {
            InvokeArgs args = new InvokeArgs();
            // Data is the selected row, but the items to bookmark are every checked FileX in the
            // whole result tree, whatever the grid currently shows.
            args["Data"] = this.gridView.GetSelectedValue();
            args["Type"] = BookmarkType.FileX;
            args["SourceType"] = AddBookMarkSourceType.FileSystemTree;

            // Non-FileX checked nodes such as folders are filtered out before the cast, so the
            // cast cannot meet them.
            List<FileX> items = this.Case.ThumbsAnalyzeResultTree.GetNodes(n => n.Checked == true && n is FileX, true).Cast<FileX>().ToList();

            //勾选记录
            args["Count"] = items.Count;
            args["FileXItems"] = items;

            AddBookMarkLogic.Single.Execute(this.Case, this, args);
        }

        private void report_Click(object sender, RoutedEventArgs e)
        {
            InvokeArgs args = new InvokeArgs();
            FileX f = this.gridView.GetSelectedValue() as FileX;
            if (f != null)
            {
                // Data is only filled when the selected row is a FileX; otherwise the report logic
                // gets no "Data" entry.
                args["Data"] = f.FullPath;
            }

            // Unlike the bookmark path, all checked nodes are kept here. For example, 3 checked
            // folders and 5 checked files give Items of 8 nodes but CheckedCount of 5.
            List<DFTreeNode> items = this.Case.ThumbsAnalyzeResultTree.GetNodes(n => n.Checked == true, true).ToList();

            //勾选记录
            args["CheckedCount"] = items.Count(p => p is FileX);

            args["Items"] = items;
            args["Type"] = ResourceOutPutType.FileX;

            ResourceOutPutLogic.Single.Execute(this.Case, this, args);
        }
    }
}
