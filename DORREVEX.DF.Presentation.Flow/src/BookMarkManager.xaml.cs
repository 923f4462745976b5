/*
 * Drives a bookmark manager view that pairs a tree of the case's bookmark nodes with a grid
 * listing the children of the selected tree node. A new selection casts the node's children to
 * Bookmark, caches that list and shows it through the view model's MultiViewItemsSource. Ticking a
 * row's checkbox updates the node through DFTreeNodeLogic, refreshes the tree, restores the cached
 * list and broadcasts a grid-refresh message. The context menu and its commands pass the selected
 * bookmark and Case to EditBookMarkLogic.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Wpf.Control;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// BookMarkManager.xaml 的交互逻辑
    /// </summary>
    public partial class BookMarkManager : UserControl, IView
    {
        Case _Case;
        /// <summary>
        /// The setter also passes the same case to the tree view, so the tree and this control
        /// always share one Case.
        /// </summary>
        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                treeMulitiView.Case = value;
            }
        }

        /// <summary>
        /// Holds the list built on the last selection change. The grid-refresh handler does not
        /// update it, so after such a refresh it can still be the older list.
        /// </summary>
        IEnumerable<Bookmark> cachedChildren = null;

        /// <summary>
        /// The message carries nothing that is read; it only triggers a redraw of the tree.
        /// </summary>
        private void _DoBookMarkManagerRefreshTreeMessage(BookMarkManagerRefreshTreeMessage message)
        {

            treeMulitiView.GetTreeView().Refresh();
        }

        private void _DoBookMarkManagerRefreshGridViewMessage(BookMarkManagerRefreshGridViewMessage message)
        {
            // With no DFTreeNode selected the grid is left untouched. Select is lazy here, so each
            // child is cast to Bookmark only when the grid enumerates it.
            DFTreeNode selectNode = treeMulitiView.GetTreeView().GetSelectedValue() as DFTreeNode;
            if (selectNode == null)
            {
                return;
            }
            BookMarkManagerViewModel vm = this.GetViewModel<BookMarkManagerViewModel>();
            //增加这一句的原因是防止列表刷新的时候出现标记丢失的bug
            vm.MultiViewItemsSource = null;
            // Every child node is shown on this refresh, the same as on a new selection.
            vm.MultiViewItemsSource = selectNode.Nodes.Select(n => (Bookmark)n);
        }

        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            // A selection that is not a DFTreeNode is ignored.
            DFTreeNode selectNode = e.NewItem as DFTreeNode;
            if (selectNode == null)
            {
                return;
            }
            BookMarkManagerViewModel vm = this.GetViewModel<BookMarkManagerViewModel>();
            // ToList casts every child at once, so the cache and the grid get the same list
            // object.
            List<Bookmark> children = selectNode.Nodes.Select(n => (Bookmark)n).ToList();
            cachedChildren = children;
            vm.MultiViewItemsSource = children;
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox main = e.Source as CheckBox;
            // The row's node is reached from the checkbox through its grid cell data: DataContext,
            // then RowData.Row.
            DFTreeNode bm = (main.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(bm, main.IsChecked.Value);
            treeMulitiView.GetTreeView().Refresh();
            // The grid is reset to the cached list only when one exists and IsValid accepts it.
            if (cachedChildren != null && cachedChildren.IsValid())
            {
                this.GetViewModel<BookMarkManagerViewModel>().MultiViewItemsSource = cachedChildren;
            }
            BookMarkManagerRefreshGridViewMessage message = new BookMarkManagerRefreshGridViewMessage();
            // Messenger.Default delivers this to every recipient registered for the message type,
            // so any grid-refresh handler rebuilds its list from the tree's current selection.
            Messenger.Default.Send<BookMarkManagerRefreshGridViewMessage>(message);
        }

        #region meun or toolbar
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // If the selection is not a Bookmark, the menu items are left as they were.
            Bookmark selected = treeMulitiView.GetTreeView().GetSelectedValue() as Bookmark;
            if (selected == null)
            {
                return;
            }
            ContextMenu contextMenu = sender as ContextMenu;
            List<string> hideMenus = new List<string>();
            // The name list stays empty unless the tree's items source passes this check.
            if (!treeMulitiView.GetTreeView().ItemsSource.IsInvalid())
            {
                hideMenus.Add("Add");
                hideMenus.Add("Edit");
                hideMenus.Add("Delete");
                hideMenus.Add("DeleteChecked");
                // When the root itself is selected, Edit and Delete are dropped from the list.
                if (selected == Case.BookmarkTree)
                {
                    hideMenus.Remove("Edit");
                    hideMenus.Remove("Delete");
                }
                // For example, if only the root is checked, the count is 1 and the root is
                // Checked, so DeleteChecked is dropped, the same as with a count of 0. With two
                // checked nodes it stays in the list.
                int checkedCount = Case.BookmarkTree.GetSubNodeCount(n => n.Checked == true);
                if (checkedCount == 0)
                {
                    hideMenus.Remove("DeleteChecked");
                }
                else if (checkedCount == 1 && Case.BookmarkTree.Checked == true)
                {
                    hideMenus.Remove("DeleteChecked");
                }
            }
            ContextMenuHelper.SetMenuItemEmabled(contextMenu.Items, hideMenus);
        }

        /// <summary>
        /// No selection means nothing happens. EditType picks the operation and Bookmark the node
        /// it targets.
        /// </summary>
        private void add_click(object sender, RoutedEventArgs e)
        {
            Bookmark selected = treeMulitiView.GetTreeView().GetSelectedValue() as Bookmark;
            if (selected != null)
            {
                InvokeArgs args = new InvokeArgs();
                args["EditType"] = EditBookMarkType.CreateBookMarkContainer;
                args["Bookmark"] = selected;
                EditBookMarkLogic.Single.Execute(Case, this, args);
            }
        }

        private void edidt_click(object sender, RoutedEventArgs e)
        {
            Bookmark selected = treeMulitiView.GetTreeView().GetSelectedValue() as Bookmark;
            if (selected == null)
            {
                return;
            }
            InvokeArgs args = new InvokeArgs();
            args["EditType"] = EditBookMarkType.EditBookMarkContainer;
            args["Bookmark"] = selected;
            EditBookMarkLogic.Single.Execute(Case, this, args);
        }

        private void delete_click(object sender, RoutedEventArgs e)
        {
            Bookmark bm = treeMulitiView.GetTreeView().GetSelectedValue() as Bookmark;
            if (bm != null)
            {
                EditBookMarkLogic.Single.ExecuteDelete(Case, bm);
            }
        }
        /// <summary>
        /// Works on the whole Case rather than on the selection.
        /// </summary>
        private void delete_chekcked_click(object sender, RoutedEventArgs e)
        {
            EditBookMarkLogic.Single.ExecuteDeleteChecked(Case);
        }
        #endregion

    }

    /// <summary>
    /// Gives the DevExpress tree each item's children: the item is read as a Bookmark and its Nodes
    /// collection is returned.
    /// </summary>
    public class BookMarkManagerChildNodesSelector : DevExpress.Xpf.Grid.IChildNodesSelector
    {
        #region IChildNodesSelector 成员

        public System.Collections.IEnumerable SelectChildren(object item)
        {
            return (item as Bookmark).Nodes;
        }

        #endregion
    }
}
