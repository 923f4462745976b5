/*
 * A WPF grid control that lists bookmark tree nodes and lets the user check, edit, delete and
 * navigate them. It talks to the rest of the program through the MvvmLight Messenger. It listens
 * for a grid-refresh message, and it sends a tree-refresh message whenever check states change.
 * Selection is mirrored to the owning multi-view, and drill-down or upward navigation goes through
 * the owning tree view. Those owners, the Case and the module token are plain properties set from
 * outside; if an owner is null, that sync step is skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DevExpress.Xpf.Grid;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using GalaSoft.MvvmLight.Messaging;
using System.ComponentModel;
using System.Windows.Markup;
using System.Wpf.Control;
using CheckBox = System.Windows.Controls.CheckBox;
using Key = System.Windows.Input.Key;
using Keyboard = System.Windows.Input.Keyboard;
using UserControl = System.Windows.Controls.UserControl;
namespace DORREVEX.DF.Presentation.Flow
{
    public partial class BookMarkManagerGridView : UserControl, IViewControl
    {
        public BookMarkManagerGridView()
        {
            InitializeComponent();
            // This control is registered as the recipient, so any
            // BookMarkManagerRefreshGridViewMessage sent anywhere re-renders this grid and its
            // bar.
            Messenger.Default.Register<BookMarkManagerRefreshGridViewMessage>(this, _DoBookMarkManagerRefreshGridViewMessage);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "reviewed.")]
        private void _DoBookMarkManagerRefreshGridViewMessage(BookMarkManagerRefreshGridViewMessage message)
        {
            // The grid is refreshed first, then the bar recomputes its checked display.
            this.gridView.Refresh();
            this.gridBar.UpdateChecked();
        }

        /// <summary>
        /// Holds the rows shown by the grid; the default is null until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(System.Collections.IEnumerable), typeof(BookMarkManagerGridView), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ColumnsSourceProperty =DependencyProperty.Register(
            "ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(BookMarkManagerGridView), new UIPropertyMetadata(null));
        public Case Case { get; set; }
        public bool IsDistinct { get; set; }
        public object ItemsSourceOwner { get; set; }
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)(GetValue(ItemsSourceProperty)); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DORREVEX.XDD.Control.TreeView OwnerTreeView { get; set; }

        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)(GetValue(ColumnsSourceProperty)); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public MultiView OwnerMultiView { get; set; }
        public string OwnerModuleToken { get; set; }


        /// <summary>
        /// Lets the owning multi-view push its selection into this grid.
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            gridView.SelectedItem = obj;
        }

        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            FileViewerMessage message;
            // When the selection is cleared, a Bookmark-type FileViewerMessage is sent with an
            // empty Path, tagged with OwnerModuleToken. The multi-view is not synced in that case.
            if (null == e.NewItem)
            {
                message = new FileViewerMessage();
                message.Path = string.Empty;
                message.ModuleToken = OwnerModuleToken;
                message.Type = FileViewerArgsType.Bookmark;
                Messenger.Default.Send(message);
                return;
            }

            if (null != OwnerMultiView)
            {
                OwnerMultiView.SetSyncSelected(e.NewItem);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "reviewed.")]
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var cb = e.Source as CheckBox;
            DFTreeNode host = null;
            BookMarkManagerRefreshTreeMessage message = new BookMarkManagerRefreshTreeMessage();
            // The clicked row's DFTreeNode is checked first, so the loops below skip it by
            // reference.
            host = (cb.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(host, (bool)cb.IsChecked);
            // With Shift held, every other selected row copies the clicked box's state, whether
            // checking or unchecking. With Ctrl held, this happens only when checking. Example:
            // with three rows selected, Ctrl+tick ticks all three, but Ctrl+untick changes only
            // the clicked row.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                // 维护一定的选中状态的可连续性。
                foreach (object selected in this.gridView.SelectedItems)
                {
                    DFTreeNode item = selected as DFTreeNode;
                    if (item == host) continue;
                    DFTreeNodeLogic.Single.SetChecked(item, (bool)cb.IsChecked);
                }
            }
            else if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && true == cb.IsChecked)
            {
                foreach (object selected in this.gridView.SelectedItems)
                {
                    DFTreeNode item = selected as DFTreeNode;
                    if (item == host) continue;
                    DFTreeNodeLogic.Single.SetChecked(item, (bool)cb.IsChecked);
                }
            }
            // After the check states change, the grid re-renders, the tree is told to refresh, and
            // the bar updates.
            gridView.Refresh();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(message);
            gridBar.UpdateChecked();
        }

        private void edit_click(object sender, RoutedEventArgs e)
        {
            Bookmark bookmark = gridView.GetSelectedValue() as Bookmark;
            if (null == bookmark) return;
            InvokeArgs arg = new InvokeArgs();
            // The edit mode follows the bookmark's category, so containers and plain bookmarks go
            // down different edit paths in EditBookMarkLogic.
            if (bookmark.Category == BookmarkType.BookmarkContainer)
            {
                arg["EditType"] = EditBookMarkType.EditBookMarkContainer;
            }
            else
            {
                arg["EditType"] = EditBookMarkType.EditBookMark;
            }
            arg["Bookmark"] = bookmark;
            EditBookMarkLogic.Single.Execute(this.Case, this, arg);
        }

        private void delete_click(object sender, RoutedEventArgs e)
        {
            Bookmark bookmark = gridView.GetSelectedValue() as Bookmark;
            if (null == bookmark) return;
            // Deletes only the selected bookmark.
            EditBookMarkLogic.Single.ExecuteDelete(this.Case, bookmark);

        }

        private void delete_chekcked_click(object sender, RoutedEventArgs e)
        {
            // Works on the checked bookmarks of the whole Case, independent of the grid selection.
            EditBookMarkLogic.Single.ExecuteDeleteChecked(this.Case
                );

        }
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // The menu is left as it is unless the selection is a Bookmark.
            if (!(gridView.GetSelectedValue() is Bookmark)) return;

            ContextMenu cm = sender as ContextMenu;

            List<string> excludeList = new List<string>();
            // When the items source is invalid, the menu helper gets an empty list.
            if (((System.Collections.IEnumerable)gridView.ItemsSource).IsInvalid())
            {
                ContextMenuHelper.SetMenuItemEmabled(cm.Items, excludeList);
                return;
            }


            // Trace of the list: with no checked sub node it holds Edit and Delete. With two or
            // more it holds all three. With exactly one, DeleteChecked is dropped only when the
            // tree root itself is checked.
            excludeList.Add("Edit");
            excludeList.Add("Delete");
            excludeList.Add("DeleteChecked");
            int cnt = Case.BookmarkTree.GetSubNodeCount(n => true == n.Checked);
            if (0 == cnt)
            {
                excludeList.Remove("DeleteChecked");
            }
            else
            {
                if (1 != cnt)
                {
                    ContextMenuHelper.SetMenuItemEmabled(cm.Items, excludeList);
                    return;
                }
                if (true == Case.BookmarkTree.Checked)
                {
                    excludeList.Remove("DeleteChecked");
                }
            }

            ContextMenuHelper.SetMenuItemEmabled(cm.Items, excludeList);
        }
        /// <summary>
        /// Navigates up by selecting, in the owner tree, the parent of the node whose children fill
        /// the grid. Nothing happens at the root or when the owner is not a DFTreeNode.
        /// </summary>
        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            DFTreeNode node = ItemsSourceOwner as DFTreeNode;
            if (null == node || null == node.Parent) return;
            if (null != OwnerTreeView)
            {
                OwnerTreeView.SetSelectedValue(node.Parent);
            }
        }
        private void gridBar_OnCheckdChanged(object sender, EventArgs e)
        {
            // Only the tree is notified here; the grid is not refreshed by this handler.
            BookMarkManagerRefreshTreeMessage message = new BookMarkManagerRefreshTreeMessage();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(message);
        }

        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            Bookmark bookmark = gridView.GetSelectedValue() as Bookmark;
            if (null == bookmark) return;
            // Double-clicking a plain bookmark does nothing; only containers drill down.
            if (bookmark.Category != BookmarkType.BookmarkContainer)
            {
                return;
            }
            if (null != OwnerTreeView)
            {
                // The container's parent is expanded before the container itself is selected in
                // the tree.
                OwnerTreeView.Expand(bookmark.Parent);
                OwnerTreeView.SetSelectedValue(bookmark);
            }

        }
    }
}
