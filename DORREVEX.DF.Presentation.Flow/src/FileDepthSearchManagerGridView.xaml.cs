/*
 * Lists a case's search results in a WPF grid, keeps their checked state in step with a tree view,
 * and drives a file viewer through the MvvmLight default messenger. When the selection changes,
 * the grid builds a FileViewerMessage with a path and a highlight range. Checkbox clicks update
 * the checked state, sometimes across all selected rows, and then broadcast refresh messages that
 * this control also listens for to redraw its grid. Double-clicks and the upward button move the
 * selection in the owning tree view, and the context menu passes checked results to an export
 * routine.
 */
using DevExpress.Xpf.Grid;

using GalaSoft.MvvmLight.Messaging;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Wpf.Control;

using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for FileDepthSearchManagerGridView.xaml
    /// </summary>
    public partial class FileDepthSearchManagerGridView : IViewControl
    {
        public Case Case { get; set; }
        public bool IsDistinct { get; set; }

        public object ItemsSourceOwner { get; set; }

        public TreeView OwnerTreeView { get; set; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get => (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty);
            set => SetValue(ColumnsSourceProperty, value);
        }

        public MultiView OwnerMultiView { get; set; }

        public string OwnerModuleToken { get; set; }

        /// <summary>
        /// The change callback is empty, so setting ItemsSource runs no code in this class.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(FileDepthSearchManagerGridView), new UIPropertyMetadata(
              (d, e) =>
              {
              }));


        public static readonly DependencyProperty ColumnsSourceProperty =
          DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(FileDepthSearchManagerGridView), new UIPropertyMetadata(null));

        public FileDepthSearchManagerGridView()
        {
            InitializeComponent();

            // The registration is tied to this instance, and any sender can trigger it, including
            // this control's own CheckBox_Click.
            Messenger.Default.Register<FileDepthSearchManagerRefreshGridViewMessage>(this, _DoFileDepthSearchManagerRefreshGridViewMessage);
        }

        private void _DoFileDepthSearchManagerRefreshGridViewMessage(FileDepthSearchManagerRefreshGridViewMessage message)
        {
            gridView.Refresh();
        }

        /// <summary>
        /// Items are cleared only when ItemsSource is exactly a List&lt;DFTreeNode&gt;; any other
        /// collection type, or null, is left untouched. The list is emptied in place, so other
        /// holders of the same list see it empty.
        /// </summary>
        public override void DeleteDatas()
        {
            var node = this.ItemsSource as List<DFTreeNode>;
            if (node == null) return;

            node.Clear();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = e.Source as CheckBox;

            // The cell's DataContext is an EditGridCellData whose RowData.Row is the clicked
            // SearchResult.
            SearchResult node = (chk.DataContext as EditGridCellData).RowData.Row as SearchResult;

            DFTreeNodeLogic.Single.SetChecked(node, chk.IsChecked.Value);

            // With Shift held, every other selected row takes the clicked box's state, checked or
            // unchecked. With Ctrl held, the state spreads only when the box became checked. For
            // example, if three rows are selected and a Ctrl-click unchecks row A, rows B and C
            // keep their state.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                foreach (SearchResult n in gridView.SelectedItems)
                {
                    if (n == node) continue;

                    DFTreeNodeLogic.Single.SetChecked(n, chk.IsChecked.Value);
                }
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                var chked = chk.IsChecked;

                if (chked.Value)
                {
                    foreach (SearchResult n in gridView.SelectedItems)
                    {
                        if (n == node) continue;

                        DFTreeNodeLogic.Single.SetChecked(n, chk.IsChecked.Value);
                    }
                }
            }

            // Both refresh messages are sent after all state changes, so the tree and the grid
            // redraw with the final states. gridBar then recounts the checked items.
            Messenger.Default.Send(new FileDepthSearchManagerRefreshTreeMessage());
            Messenger.Default.Send(new FileDepthSearchManagerRefreshGridViewMessage());

            gridBar.UpdateChecked();
        }


        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (OwnerTreeView == null) return;

            var n = gridView.GetSelectedValue() as SearchResult;

            // Rows whose parent is marked IsFinal are not passed on; only other results become the
            // tree view's selection.
            if (n == null || (n.Parent != null && n.Parent.IsFinal)) return;

            OwnerTreeView.SetSelectedValue(gridView.GetSelectedValue());
        }

        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            var item = gridView.GetSelectedValue() as SearchResult;

            // When no result is selected, a message with an empty path for this module still goes
            // out to the viewer.
            if (item == null)
            {
                FileViewerMessage emptyMessage = new FileViewerMessage();
                emptyMessage.Path = string.Empty;
                emptyMessage.ModuleToken = OwnerModuleToken;
                emptyMessage.Type = FileViewerArgsType.Normal;

                Messenger.Default.Send(emptyMessage);
                return;
            }

            // The context menu is shown only for results that have a FileFullPath.
            if (string.IsNullOrEmpty(item.FileFullPath))
                gridView.GridContextMenu.Visibility = Visibility.Collapsed;
            else
                gridView.GridContextMenu.Visibility = Visibility.Visible;

            FileViewerMessage message = new FileViewerMessage();
            message.Path = item.SourcePath;
            message.Type = FileViewerArgsType.Normal;

            var file = item.RelateFilex as FileX;

            // Files flagged as needing recovery are opened from a recovered copy, made once if
            // missing; otherwise the viewer opens the source path.
            if (file != null && file.IsNeedRecovery)
            {
                // canViewFileSize is 60 × 1024 × 1024 = 62,914,560 bytes. Smaller files are
                // recovered once, only if RecoveryPath is blank, and then opened from that path.
                // Larger files, such as one of 100 MB, are passed as a SysStream with the Stream
                // type instead.
                if (file.Size < canViewFileSize)
                {
                    if (string.IsNullOrWhiteSpace(file.RecoveryPath))
                        Case.RecoveryFile(file);

                    message.Path = file.RecoveryPath;
                }
                else
                {
                    message.Type = FileViewerArgsType.Stream;
                    message.Stream = new DORREVEX.DF.DeviceService.SysStream(file);
                }
            }

            message.FileX = item.RelateFilex as FileX;
            message.DisplayPath = item.FileFullPath;
            // The extension always comes from SourcePath, even when the viewer reads a recovery
            // copy or a stream.
            message.Extension = Path.GetExtension(item.SourcePath);//取出元路径的后缀名
            // A null Offset highlights from position 0, and the highlight covers the length of the
            // matched word.
            message.HighlightOffset = (int?)item.Offset ?? 0;//高亮位置
            message.HighlightLength = item.Word.Length;//高亮长度
            message.HighlightMode = DorrevexHighlightMode.Offset;
            message.ModuleToken = OwnerModuleToken;

            Messenger.Default.Send(message);

            // The raw grid item is handed on so the sibling views in the multi view select the
            // same row.
            if (OwnerMultiView != null)
                OwnerMultiView.SetSyncSelected(e.NewItem);
        }

        const int canViewFileSize = 60 * 1024 * 1024;//60M

        /// <summary>
        /// Moves the tree selection one level up from the node that owns the grid's items. Nothing
        /// happens if that owner is not a DFTreeNode, has no parent, or there is no tree view.
        /// </summary>
        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            var target = ItemsSourceOwner as DFTreeNode;
            if (target == null) return;
            if (target.Parent == null) return;
            if (OwnerTreeView != null)
                OwnerTreeView.SetSelectedValue(target.Parent);
        }

        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        { }

        /// <summary>
        /// Lets the multi view mirror another view's selection onto this grid.
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            gridView.SelectedItem = obj;
        }

        /// <summary>
        /// The menu item's Tag chooses the export. With any other non-blank tag, the export still
        /// runs, with only the count and type set.
        /// </summary>
        private void output_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            InvokeArgs dic = new InvokeArgs();
            var n = gridView.GetSelectedValue() as SearchResult;

            if (item == null) return;

            var tag = item.Tag.ToString();

            if (string.IsNullOrWhiteSpace(tag)) return;

            // Checked results are gathered from the case's whole SearchResultTree, not only from
            // the rows shown here.
            var nodes = Case.SearchResultTree.GetNodes(p => p.Checked == true, true).Cast<SearchResult>();

            // The count covers only checked results whose parent is final.
            dic["CheckedCount"] = nodes.Where(p => p.Parent != null && p.Parent.IsFinal).Count();
            dic["Type"] = ResourceOutPutType.Path;

            if (tag == "Dataoutput")
            {
                if (n != null)
                {
                    dic["Data"] = n;
                }
                dic["Items"] = nodes;
                dic["ExportType"] = ResourceExportType.Data;
            }
            else if (tag == "Fileoutput")
            {
                if (n != null)
                {
                    dic["Data"] = n.FileFullPath;
                }
                // Only distinct, non-blank file paths are exported. For example, three checked
                // results in two files give two paths.
                dic["Items"] = nodes.Where(p => !string.IsNullOrWhiteSpace(p.FileFullPath)).GroupBy(p => p.FileFullPath).Select(p => p.FirstOrDefault()).Select(p => p.FileFullPath).ToList();
                dic["ExportType"] = ResourceExportType.File;
            }

            ResourceOutPutLogic.Single.Execute(Case, this, dic);
        }
    }
}
