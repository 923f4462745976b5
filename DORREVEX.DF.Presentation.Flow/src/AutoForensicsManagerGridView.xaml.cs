using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Messages;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DFTreeNodeLogic = DORREVEX.Presentation.Core.DFTreeNodeLogic;
using GridView = DORREVEX.XDD.Control.GridView;
using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 自动取证
    /// </summary>
    public partial class AutoForensicsManagerGridView :
        IViewControl
    {
        /// <summary>
        /// The m_ message executor.
        /// </summary>
        private readonly MessageExecutor m_MessageExecutor;

        private Case _Case;

        private bool isDistinct;

        private object itemsSourceOwner;

        private TreeView ownerTreeView;

        #region Constractor

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoForensicsManagerGridView"/> class.
        /// </summary>
        public AutoForensicsManagerGridView()
        {
            this.m_MessageExecutor = new MessageExecutor();
            this.InitializeComponent();
            // The grid is registered with the service bus under this key, so other code can reach
            // it by name.
            ServiceControlBus.Container.AddController(
                "AutoForensicsManagerGridView_DataGridTable", gridView);
            // Messenger registrations keep this view as the recipient for grid refreshes and
            // device removal.
            Messenger.Default.Register<AutoForensicsManagerRefreshGridViewMessage>(this,
                this._DoResourceManagerRefreshGridViewMessage);
            Messenger.Default.Register<RemoveDeviceMessage>(this,
              this.OnRemoveDeviceMessageMessage);
        }

        /// <summary>
        /// 刷新表格.
        /// </summary>
        /// <param name="message">The message.</param>
        private void _DoResourceManagerRefreshGridViewMessage(AutoForensicsManagerRefreshGridViewMessage message)
        {
            gridView.Refresh();
            gridBar.UpdateChecked();
        }



        #endregion


        #region 依赖属性

        /// <summary>
        /// Gets or sets a value indicating whether [show book mark menu].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show book mark menu]; otherwise, <c>false</c>.
        /// </value>
        public bool IsShowBookMarkMenu
        {
            get { return (bool)GetValue(IsShowBookMarkMenuProperty); }
            set { SetValue(IsShowBookMarkMenuProperty, value); }
        }

        /// <summary>
        /// 标识 <see cref="IsShowBookMarkMenu"/> 依赖属性
        /// </summary>
        public static readonly DependencyProperty IsShowBookMarkMenuProperty =
            DependencyProperty.Register("IsShowBookMarkMenu", typeof(bool), typeof(AutoForensicsManagerGridView),
                                        new UIPropertyMetadata(true));

        /// <summary>
        /// Gets or sets the case.
        /// </summary>
        /// <value>The case.</value>
        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                // When the case is an MF system, the whole context menu is removed, so bookmarking
                // and the associated-file commands cannot be reached. Setting a different case
                // later does not bring the menu back.
                if (value != null && value.IsMFSystem)
                    gridView.GridContextMenu = null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is distinct].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is distinct]; otherwise, <c>false</c>.
        /// </value>
        public bool IsDistinct
        {
            get { return isDistinct; }
            set { isDistinct = value; }
        }

        /// <summary>
        /// Gets or sets the items source owner.
        /// </summary>
        /// <value>
        /// The items source owner.
        /// </value>
        public object ItemsSourceOwner
        {
            get { return itemsSourceOwner; }
            set { itemsSourceOwner = value; }
        }

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>The items source.</value>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the owner tree view.
        /// </summary>
        /// <value>The owner tree view.</value>
        public TreeView OwnerTreeView
        {
            get { return ownerTreeView; }
            set { ownerTreeView = value; }
        }

        /// <summary>
        /// 标识 <see cref="ItemsSource"/> 依赖属性
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoForensicsManagerGridView),
                                        new UIPropertyMetadata(
                                            (d, e) =>
                                                {
                                                    // This callback runs for any dependency object with
                                                    // a GridView child. If the template is not built yet
                                                    // and no grid is found, the new items are not passed
                                                    // on.
                                                    var grid = d.FindChildren<GridView>();
                                                    if (grid == null)
                                                        return;
                                                    // The search text is cleared before the new source
                                                    // is set, so a filter from the old list does not
                                                    // hide rows of the new one.
                                                    grid.SearchText = string.Empty;
                                                    grid.ItemsSource = e.NewValue as IEnumerable;
                                                }));

        /// <summary>
        /// Gets or sets the columns source.
        /// </summary>
        /// <value>The columns source.</value>
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        /// <summary>
        /// 标识 <see cref="ColumnsSource"/> 依赖属性
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>),
                                        typeof(AutoForensicsManagerGridView), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the owner multi view.
        /// </summary>
        /// <value>The owner multi view.</value>
        public MultiView OwnerMultiView
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the owner module token.
        /// </summary>
        /// <value>The owner module token.</value>
        public string OwnerModuleToken
        {
            get;
            set;
        }

        /// <summary>
        /// 删设备返回首页
        /// </summary>
        /// <param name="d"></param>
        private void OnRemoveDeviceMessageMessage(RemoveDeviceMessage d)
        {
            // Removing a device resets the view to empty: the owner goes first so Upward does
            // nothing, then the items, the synced selection, any stored search and the columns are
            // cleared.
            this.ItemsSourceOwner = null;
            this.ItemsSource = null;
            if (this.OwnerMultiView != null && this.OwnerMultiView.CurrentSelectedValue != null)
            {
                this.OwnerMultiView.CurrentSelectedValue = null;
            }
            if (this.gridBar.GridView != null)
            {
                this.gridBar.GridView.ClearPreSearchData();
            }
            if (this.gridView.ColumnsSource != null)
            {
                (this.gridView.ColumnsSource as IList).Clear();
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 设置当前选中项
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void SetSyncSelected(object obj)
        {
            this.gridView.SelectedItem = obj;

            // Only a case node shows the case-info panel, which lies over the grid in the same
            // row. Any other value, including null, hides it.
            if (obj is DFTreeNode && (obj as DFTreeNode).IsCaseNode)
            {
                caseInfo.Visibility = Visibility.Visible;
                caseInfo.DataContext = (obj as DFTreeNode);
            }
            else
            {
                caseInfo.Visibility = Visibility.Collapsed;
            }
        }
        #endregion         

        #region 事件处理

        /// <summary>
        /// Grids the view_ on selected changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.SelectedItemChangedEventArgs"/> instance containing the event data.</param>
        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var node = e.NewItem as DFTreeNode;
                // A null or non-DFTreeNode selection tells the file viewer of this module to
                // unload, and owner sync is then skipped.
                if (node == null)
                {
                    var message = new FileViewerMessage
                     {
                         Type = FileViewerArgsType.UnLoaded,
                         Path = string.Empty,
                         ModuleToken = this.OwnerModuleToken
                     };
                    Messenger.Default.Send(message);
                    return;
                }

                // The message is sent later through the dispatcher, after the selection change has
                // finished. The node type name selects the handler.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.m_MessageExecutor.SendMessage<DFTreeNode>(node.GetType().Name, node,
                                                   sender as GridView);
                }));

                if (this.OwnerMultiView != null)
                    this.OwnerMultiView.SetSyncSelected(e.NewItem);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user instead of propagating out of the grid event.
                DorrevexMessageBox.ShowError(ex.Message, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the CheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Only the checkbox built by CheckCellTemplate raises this handler, so its DataContext
            // is taken to be an EditGridCellData whose row is a DFTreeNode. Any other row type
            // makes node null before SetChecked is called.
            var checkBox = e.Source as CheckBox;
            var node = (checkBox.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(node, checkBox.IsChecked == true);

            // Shift pushes the clicked box's new state, ticked or unticked, to every selected row.
            // The clicked node is skipped because it was already set above.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                foreach (var treeNode in gridView.SelectedItems)
                {
                    var dataNode = treeNode as DFTreeNode;
                    if (dataNode == node)
                        continue;
                    DFTreeNodeLogic.Single.SetChecked(dataNode, checkBox.IsChecked == true);
                }
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Ctrl spreads only a tick to the selection. Unticking with Ctrl changes just the
                // clicked row.
                if (checkBox.IsChecked == true)
                {
                    foreach (var treeNode in gridView.SelectedItems)
                    {
                        var dataNode = treeNode as DFTreeNode;
                        if (dataNode == node)
                            continue;
                        DFTreeNodeLogic.Single.SetChecked(dataNode, checkBox.IsChecked == true);
                    }
                }
            }
            // The order is grid refresh, then a tree refresh message, then the toolbar's
            // all-checked state, so the tree and toolbar read the state after every SetChecked has
            // run.
            gridView.Refresh();
            var message = new AutoForensicsManagerRefreshTreeMessage();
            Messenger.Default.Send(message);
            gridBar.UpdateChecked();
        }

        /// <summary>
        /// Handles the Click event of the bookmark control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void bookmark_click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null || menuItem.Tag == null)
                return;
            var node = this.gridView.GetSelectedValue() as DFTreeNode;

            if (node == null)
                return;

            switch (menuItem.Tag.ToString())
            {
                case "BookMark":
                    {
                        InvokeArgs args = new InvokeArgs();
                        args["Data"] = this.gridView.GetSelectedValue();
                        // The selected grid value travels as "Data", while "Count" is the number
                        // of ticked results. A case with nothing ticked still reaches Execute with
                        // a count of 0.
                        args["Type"] = BookmarkType.Audio;
                        args["SourceType"] = AddBookMarkSourceType.ForensicsResultTree; //设置为数据新增书签添加源
                        // The bookmark count comes from ticked nodes anywhere in the case's result
                        // tree, not from the grid selection. A ticked node counts only if it has a
                        // parent and either the parent is final, the node is a leaf, or it is a
                        // folder under a parent with IsFalculateFolder set. The root and other
                        // ticked folders are left out.
                        var files =
                            this.Case.ForensicsResultTree.GetNodes(node1 => (node1.Checked != null) && ((bool)node1.Checked == true), true).
                            Where(p => p.Parent != null &&
                                       (p.Parent.IsFinal ||
                                        p.NodeType == DFTreeNodeType.Leaf ||
                                        (p.Parent.IsFalculateFolder && p.NodeType == DFTreeNodeType.Folder))).ToList(); //所有的选中的文件
                        args["Count"] = files.Count();
                        AddBookMarkLogic.Single.Execute(this.Case, this, args);
                    }
                    break;
                case "ShowAssociatedFile":
                    Messenger.Default.Send(new ShowAssociatedFileMessage() { Files = node.SourceFilePaths });
                    break;
                case "ExportAssociatedFile":
                    // Explorer is started once for each usable source path. A node with several
                    // files opens several windows.
                    foreach (var sourcePath in node.SourceFilePaths)
                    {
                        if (string.IsNullOrWhiteSpace(sourcePath))
                            continue;
                        var path = sourcePath;
                        // A path starting with "*" marks a virtual logical node. The file is first
                        // exported into the case path, and the recovered copy is opened if the
                        // export produced one.
                        if (path.StartsWith("*")) //虚拟逻辑节点
                        {
                            var file = (FileX)Case.ExportFileToCasePath(new FileX { Path = sourcePath, Name = path, FullPath = sourcePath, NodeType = DFTreeNodeType.Leaf, Type = FileItemType.SelfFile, Nodes = new NodeCollection() }, false);
                            if (file != null && !string.IsNullOrWhiteSpace(file.RecoveryPath))
                            {
                                path = file.RecoveryPath;
                            }
                        }
                        // Paths that never resolve to a real file are skipped quietly, so Explorer
                        // is never started with a missing target.
                        if (!File.Exists(path))  //文件不存在
                            continue;
                        //打开目录并且选中
                        Process.Start("Explorer.exe", "/select,\"" + path + "\"");
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the Opened event of the ContextMenu control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var menu = sender as ContextMenu;
            // Items are enabled only when a DFTreeNode is selected. Otherwise they keep whatever
            // state they had the last time the menu opened.
            if (gridView.GetSelectedValue() is DFTreeNode)
            {
                foreach (MenuItem item in menu.Items)
                {
                    // BookMark follows IsShowBookMarkMenu, and every other item is always enabled
                    // here. Every MenuItem needs a Tag, because Tag.Equals is called on it.
                    if (item.Tag.Equals("BookMark"))
                    {
                        //允许添加书签
                        if (this.IsShowBookMarkMenu)
                        {
                            item.IsEnabled = true;
                        }
                        else
                            item.IsEnabled = false;
                        continue;
                    }
                    item.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Handles the OnRowDoubleClick event of the gridView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RowDoubleClickEventArgs"/> instance containing the event data.</param>
        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            var treeNode = this.gridView.GetSelectedValue() as DFTreeNode;
            AutoForensicsManagerSetSelectMessage message = new AutoForensicsManagerSetSelectMessage();
            if (treeNode != null)
            {
                // A non-folder node opens its source files in Explorer. A folder asks the manager
                // to navigate into it.
                if (treeNode.NodeType != DFTreeNodeType.Folder)
                {
                    foreach (var sourceFilePath in treeNode.SourceFilePaths)
                    {
                        if (string.IsNullOrWhiteSpace(sourceFilePath))
                            continue;
                        Process.Start("Explorer.exe", "/select,\"" + sourceFilePath + "\"");
                    }
                }
                else
                {
                    message.DFTreeNode = treeNode;

                    Messenger.Default.Send(message);
                }
            }
        }

        #endregion

        #region Method

        #region GridView

        /// <summary>
        /// Gridbars the on upward click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            AutoForensicsManagerSetSelectMessage message = new AutoForensicsManagerSetSelectMessage();
            // Upward needs the current owner to be a DFTreeNode. Otherwise nothing is sent. A root
            // owner sends a null parent.
            var node = this.ItemsSourceOwner as DFTreeNode;
            if (node != null)
            {
                message.DFTreeNode = node.Parent;
            }
            else
            {
                return;
            }
            Messenger.Default.Send(message);
        }

        /// <summary>
        /// Ticking everything in the toolbar only notifies the tree, because the toolbar already
        /// changed the rows.
        /// </summary>
        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {
            AutoForensicsManagerRefreshTreeMessage message = new AutoForensicsManagerRefreshTreeMessage();
            Messenger.Default.Send(message);
        }

        #endregion

        #endregion
    }
}
