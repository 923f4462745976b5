/*
 * Shows raw-scan tree nodes and recovered-file entries in a grid and keeps the grid in step with
 * an owning tree view and a multi-view. Selecting a file entry recovers it through the case if it
 * has no recovery path yet, then sends a file-viewer message. Double-clicking a row selects that
 * node in the tree. Checkbox clicks set the checked state through a node-logic singleton, can
 * spread it to the other selected rows, then refresh the grid, the tree and the bar. The
 * context-menu handlers collect the checked nodes of the case's raw-scan tree and either open a
 * recovery dialog or pass them to an output logic.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using DevExpress.Xpf.Docking;
    using DevExpress.Xpf.Grid;
    using GalaSoft.MvvmLight.Messaging;
    using System.Wpf.Control;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.FoundationService.Localization;
    using DORREVEX.DF.Presentation.ViewControl;
    using DORREVEX.Presentation.Core;
    using DORREVEX.XDD.Control;

    /// <summary>
    /// RawScanManagerGridView.xaml 的交互逻辑
    /// </summary>
    public partial class RawScanManagerGridView : BaseUserControl, IViewControl
    {
        /// <summary>
        /// Read by the selection, recovery and output handlers, which dereference it without a null
        /// test, so it must be set before any of them run.
        /// </summary>
        private Case _Case;
        /// <summary>
        /// 获取或设置Case
        /// </summary>
        public Case Case
        {
            get { return this._Case; }
            set { this._Case = value; }
        }

        private bool _IsDistinct;
        /// <summary>
        /// 获取或设置是否去重
        /// </summary>
        public bool IsDistinct
        {
            get { return this._IsDistinct; }
            set { this._IsDistinct = value; }
        }

        /// <summary>
        /// The upward button reads this as a DFTreeNode and selects that node's parent; any other
        /// value makes the button do nothing.
        /// </summary>
        private object _ItemsSourceOwner;
        /// <summary>
        /// 获取或设置ItemsSource的所有者
        /// </summary>
        public object ItemsSourceOwner
        {
            get { return this._ItemsSourceOwner; }
            set { this._ItemsSourceOwner = value; }
        }
        /// <summary>
        /// 获取或设置ItemsSource
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// ItemsSource依赖属性
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(RawScanManagerGridView), new UIPropertyMetadata(null));

        /// <summary>
        /// Used to expand and select nodes. The all-checked and checkbox handlers call Refresh on
        /// it unguarded, so it must be set before those events fire.
        /// </summary>
        private DORREVEX.XDD.Control.TreeView _OwnerTreeView;
        /// <summary>
        /// 获取或设置树
        /// </summary>
        public DORREVEX.XDD.Control.TreeView OwnerTreeView
        {
            get { return this._OwnerTreeView; }
            set { this._OwnerTreeView = value; }
        }
        /// <summary>
        /// ColumnsSource依赖属性
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(RawScanManagerGridView), new UIPropertyMetadata(null));
        /// <summary>
        /// 获取或设置列源
        /// </summary>
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)this.GetValue(ColumnsSourceProperty); }
            set { this.SetValue(ColumnsSourceProperty, value); }
        }

        /// <summary>
        /// On delete, its selection is cleared; when a file entry is selected, it receives the same
        /// row.
        /// </summary>
        private MultiView _OwnerMultiView;
        /// <summary>
        /// 获取或设置所属的多视图
        /// </summary>
        public MultiView OwnerMultiView
        {
            get { return this._OwnerMultiView; }
            set { this._OwnerMultiView = value; }
        }

        /// <summary>
        /// Clears this view's tree and the multi-view's tree, drops the multi-view selection, then
        /// refreshes the grid so it stops showing the cleared nodes.
        /// </summary>
        public override void DeleteDatas()
        {
            if (OwnerTreeView != null)
            {
                OwnerTreeView.ClearTreeView();
            }
            if (OwnerMultiView != null)
            {
                if (OwnerMultiView.OwnerTreeView != null)
                {
                    OwnerMultiView.OwnerTreeView.ClearTreeView();
                }
                OwnerMultiView.CurrentSelectedValue = null;
            }
            gridView.Refresh();
        }

        /// <summary>
        /// Handles the refresh message: it redraws the grid first, so the bar's check state is
        /// updated from the rows as they are now.
        /// </summary>
        private void _DoRawScanManagerRefreshGridViewMessage(RawScanManagerRefreshGridViewMessage message)
        {
            this.gridView.Refresh();
            gridBar.UpdateChecked();
        }

        private string _OwnerModuleToken;
        /// <summary>
        /// 所有者的模块标识
        /// </summary>
        public string OwnerModuleToken
        {
            get { return _OwnerModuleToken; }
            set { _OwnerModuleToken = value; }
        }

        void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            var node = this.gridView.GetSelectedValue() as DFTreeNode;
            // Stops when the selection is not a DFTreeNode or when its parent is IsFinal.
            // Top-level nodes, which have no parent, pass this test.
            if (node == null || (node.Parent != null && node.Parent.IsFinal)) return;
            if (OwnerTreeView != null)
            {
                // The parent is expanded before the node is selected, so the node is visible in
                // the tree once selected.
                OwnerTreeView.Expand(node.Parent);
                OwnerTreeView.SetSelectedValue(node);
            }
        }

        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            var node = this.ItemsSourceOwner as DFTreeNode;

            if (node != null)
            {
                if (node.Parent != null)
                {
                    if (OwnerTreeView != null)
                    {
                        OwnerTreeView.SetSelectedValue(node.Parent);
                    }
                }
            }
        }

        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {
            this.OwnerTreeView.Refresh();
        }

        /// <summary>
        /// 同步选择
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            gridView.SelectedItem = obj;
        }

        void GridView_OnSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            var selectedValue = this.gridView.GetSelectedValue();
            // Only FileRecoveryInfo rows start a preview; selecting any other node does nothing
            // here.
            if (selectedValue is FileRecoveryInfo)
            {
                var file = selectedValue as FileRecoveryInfo;
                if (file.Name.IsNullOrEmptyOrWhiteSpace())
                {
                    return;
                }
                // Entries whose Size is above 62,914,560 (60 × 1024 × 1024) are not previewed.
                if (file.Size > 60 * 1024 * 1024)
                {
                    return;
                }
                // A file with no recovery path is first recovered through Case.RecoveryFile. If
                // that returns false, no message is sent and the multi-view is not synced. The
                // message then takes RecoveryPath as it stands after that call.
                if (file.RecoveryPath.IsNullOrEmptyOrWhiteSpace())
                {
                    if (!this.Case.RecoveryFile(file))
                    {
                        return;
                    }
                }
                var g = new FileViewerMessage();
                g.Type = FileViewerArgsType.RawScan;
                g.Path = file.RecoveryPath;
                if (!file.Extension.IsNullOrEmptyOrWhiteSpace())
                {
                    // Normalises the extension, so " TXT " becomes ".txt". With no extension, the
                    // message's Extension is left unset.
                    g.Extension = "." + file.Extension.ToLower().Trim();
                }
                g.ModuleToken = this.OwnerModuleToken;
                Messenger.Default.Send(g);
                if (this.OwnerMultiView != null)
                {
                    // The multi-view is synced only after a file preview message has gone out. It
                    // is not synced for non-file rows or for files that were skipped.
                    this.OwnerMultiView.SetSyncSelected(e.NewItem);
                }
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The cell's DataContext is an EditGridCellData whose RowData.Row is the clicked node.
            // That node takes the checkbox's new state before any other rows do.
            var checkBox = e.Source as System.Windows.Controls.CheckBox;
            var node = (checkBox.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(node, checkBox.IsChecked.Value);
            // With Shift held, the new state, checked or unchecked, is copied to every other
            // selected row.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                foreach (var item in gridView.SelectedItems)
                {
                    var selectedNode = item as DFTreeNode;
                    if (selectedNode == node) continue;
                    DFTreeNodeLogic.Single.SetChecked(selectedNode, checkBox.IsChecked.Value);
                }
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // With Ctrl held, only checking spreads. For example, Ctrl-unchecking row A while
                // A, B and C are selected unchecks A alone.
                if (checkBox.IsChecked.Value)
                {
                    foreach (var item in gridView.SelectedItems)
                    {
                        var selectedNode = item as DFTreeNode;
                        if (selectedNode == node) continue;
                        DFTreeNodeLogic.Single.SetChecked(selectedNode, checkBox.IsChecked.Value);
                    }
                }
            }
            // The grid, the tree and the bar are refreshed together so all three show the new
            // check states.
            gridView.Refresh();
            OwnerTreeView.Refresh();
            gridBar.UpdateChecked();
        }

        void recovery_click(object sender, RoutedEventArgs e)
        {
            var file = gridView.GetSelectedValue() as FileRecoveryInfo;
            // Collects every checked FileRecoveryInfo with a non-blank Name from the case's
            // raw-scan tree, not just the rows shown in this grid.
            var checkedCollection = this.Case.RawScanTree.GetNodes(n => n.Checked == true, true).Where(p => (p is FileRecoveryInfo) && !(p as FileRecoveryInfo).Name.IsNullOrEmptyOrWhiteSpace()).Select(p => p as FileRecoveryInfo).ToList();
            if (file == null)
            {
                // The dialog opens if there is a selected file or at least one checked file; only
                // when both are missing does the method return.
                if (checkedCollection.Count == 0) return;
            }
            var view = new RawScanRecovery();
            view.Case = Case;
            view.HighlightItem = file;
            view.CheckedItemsSource = checkedCollection;
            if (file == null)
            {
                // With no selected file, there is nothing to highlight, so highlighting is turned
                // off and the dialog works from the checked list.
                view.highlight.IsHighlightEnabled = false;
            }
            // Shown with ShowDialog, so this handler blocks until the recovery dialog closes.
            GlobalView.GetWindow(view, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_HuiFu_03545"), "Recovery", 600, 450).ShowDialog();
        }

        private void output_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            // Menu items without a Tag do nothing. The Tag decides the export mode below.
            if (menuItem != null && menuItem.Tag != null)
            {
                var inParams = new InvokeArgs();
                var selectedValue = gridView.GetSelectedValue() as FileRecoveryInfo;
                if (selectedValue != null)
                {
                    inParams["Data"] = selectedValue;
                }
                // Holds every checked node, not only files, so CheckedCount can be larger than
                // Items. For example, 2 checked folders and 3 checked files give CheckedCount 5
                // and 3 names.
                var checkedCollection = this.Case.RawScanTree.GetNodes(n => n.Checked == true, true).ToList();
                inParams["Items"] = checkedCollection.Where(p => (p is FileRecoveryInfo)).Select(p => (p as FileRecoveryInfo).Name).ToList();
                inParams["CheckedCount"] = checkedCollection.Count;
                inParams["Type"] = ResourceOutPutType.Path;
                // For "Dataoutput", Items is replaced by the FileRecoveryInfo objects themselves
                // instead of their names, and ExportType is set to Data. Other tags keep the name
                // list.
                if (menuItem.Tag.ToString() == "Dataoutput")
                {
                    if (selectedValue != null)
                    {
                        inParams["Data"] = selectedValue;
                    }
                    inParams["Items"] = checkedCollection.Where(p => (p is FileRecoveryInfo)).Cast<FileRecoveryInfo>().ToList();
                    inParams["ExportType"] = ResourceExportType.Data;
                }
                // Hands the case, this control and the assembled arguments to the output logic,
                // which carries out the export.
                ResourceOutPutLogic.Single.Execute(this.Case, this, inParams);
            }
        } 
    }
}
