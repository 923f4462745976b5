/*
 * Shows secret-document analysis results in a grid inside a larger tree-and-viewer layout, and
 * passes user actions outward through MvvmLight messages and the owning controls. Setting
 * ItemsSource puts the collection into the inner grid and clears any search. Selecting a row
 * resolves it to a FileX, recovers small files or streams large ones, and broadcasts a
 * FileViewerMessage tagged with OwnerModuleToken. Checkbox clicks update node check state,
 * optionally across the multi-selection, then broadcast tree and grid refresh messages; this
 * control handles the grid one itself. The host sets Case, OwnerTreeView, OwnerMultiView and
 * OwnerModuleToken, and Case is dereferenced by recovery, bookmark and report handling.
 */
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;
using System.Xml.Serialization;
using DORREVEX.Presentation.Core;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 秘密文件分析表格
    /// </summary>
    public partial class SecretDocumentAnalysisManagerGridView : System.Windows.Controls.UserControl, IViewControl
    {
        DF.Domain.Case _Case;
        public DF.Domain.Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
            }
        }

        bool _IsDistinct;
        public bool IsDistinct
        {
            get { return _IsDistinct; }
            set { _IsDistinct = value; }
        }

        /// <summary>
        /// Node whose children are listed; only the upward button reads it, and only when it is a
        /// DFTreeNode.
        /// </summary>
        object _ItemsSourceOwner;
        public object ItemsSourceOwner
        {
            get { return _ItemsSourceOwner; }
            set { _ItemsSourceOwner = value; }
        }

        DORREVEX.XDD.Control.TreeView _OwnerTreeView;
        public DORREVEX.XDD.Control.TreeView OwnerTreeView
        {
            get { return _OwnerTreeView; }
            set { _OwnerTreeView = value; }
        }

        #region "set & get"
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(System.Collections.IEnumerable), typeof(SecretDocumentAnalysisManagerGridView),
            new PropertyMetadata((d, e) =>
            {
                // A null value is ignored, so the grid keeps its previous rows; assigning the same
                // collection reference again changes nothing.
                var g = d as SecretDocumentAnalysisManagerGridView;
                if (g != null && e.NewValue != null)
                {
                    var c = e.NewValue as System.Collections.IEnumerable;
                    if (g.gridView.ItemsSource != c)
                    {
                        // A new collection resets the search flag and empties the search box, so
                        // the old search text is not shown against the new rows.
                        g.gridView.ItemsSource = c;
                        g.gridView._isSearchSource = false;
                        g.gridBar.SearchText = "";
                    }
                }
            }));
        public System.Collections.IEnumerable ItemsSource
        {
            set { SetValue(ItemsSourceProperty, value); }
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
        }

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource",
            typeof(IEnumerable<IGridViewColumn>), typeof(SecretDocumentAnalysisManagerGridView), new PropertyMetadata(null));
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            set { SetValue(ColumnsSourceProperty, value); }
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
        }
        #endregion

        MultiView _OwnerMultiView;
        public MultiView OwnerMultiView
        {
            get { return _OwnerMultiView; }
            set { _OwnerMultiView = value; }
        }

        /// <summary>
        /// Copied onto every FileViewerMessage this control sends.
        /// </summary>
        string _OwnerModuleToken;
        public string OwnerModuleToken
        {
            get { return _OwnerModuleToken; }
            set { _OwnerModuleToken = value; }
        }

        /// <summary>
        /// 引用的机制
        /// </summary>
        /// <param name="obj"></param>
        public void SetSyncSelected(object obj)
        {
            // Lets a companion view push its selection here; GridView_OnSelectedChanged makes the
            // same call on OwnerMultiView.
            gridView.SelectedItem = obj;
        }

        public SecretDocumentAnalysisManagerGridView()
        {
            InitializeComponent();
            // Registered with this control as recipient, so a refresh message from any sender,
            // including CheckBox_Click below, refreshes the grid.
            Messenger.Default.Register<SecretDocumentAnalysisRefreshGridViewMessage>(this, _DoSecretDocumentAnalysisRefreshGridViewMessage);
        }

        private void _DoSecretDocumentAnalysisRefreshGridViewMessage(SecretDocumentAnalysisRefreshGridViewMessage message)
        {
            //刷新列表
            gridView.Refresh();
        }

        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
            // Moves up one level by selecting the parent node in the tree; nothing happens at a
            // root node, for a non-DFTreeNode owner, or without a tree.
            DFTreeNode p = null;
            if (ItemsSourceOwner is DFTreeNode)
            {
                p = (DFTreeNode)ItemsSourceOwner;
            }

            if (p != null && p.Parent != null)
            {
                if (OwnerTreeView != null)
                {
                    OwnerTreeView.SetSelectedValue(p.Parent);
                }
            }
        }

        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {

        }

        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (OwnerTreeView != null)
            {
                // Hands the selected row to the tree so the tree's selection follows the
                // double-clicked item.
                OwnerTreeView.SetSelectedValue(gridView.GetSelectedValue());
            }
        }

        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.NewItem == null)
            {
                return;
            }

            // Selection changes while the control is hidden send nothing to the viewer or the
            // companion view.
            if (!this.IsVisible)
            {
                return;
            }

            // A row is either a FileX itself or a SecretFile wrapping one via ProxyFileX; any
            // other row type leaves fileX null.
            FileX fileX = null;
            if (e.NewItem is FileX)
            {
                fileX = e.NewItem as FileX;
            }
            else if (e.NewItem is SecretFile)
            {
                fileX = (e.NewItem as SecretFile).ProxyFileX;
            }
            if (fileX == null)
            {
                // A non-file selection still sends a message for this module token, with an empty
                // path and type None.
                FileViewerMessage arg = new FileViewerMessage();
                arg.Path = string.Empty;
                arg.ModuleToken = this.OwnerModuleToken;
                arg.Type = DORREVEX.XDD.Control.FileViewerArgsType.None;
                Messenger.Default.Send<FileViewerMessage>(arg);
                return;
            }
            FileViewerMessage a;
            a = new FileViewerMessage();
            a.Type = FileViewerArgsType.None;
            a.Path = fileX.FullPath;
            a.DisplayPath = fileX.DisplayPath;
            if (!fileX.Extension.IsNullOrEmptyOrWhiteSpace())
            {
                // Normalises the extension, e.g. " PDF " becomes ".pdf"; a blank extension leaves
                // Extension unset.
                a.Extension = "." + fileX.Extension.ToLower().Trim();
            }
            a.ModuleToken = this.OwnerModuleToken;
            a.FileX = fileX;

            if (fileX.IsNeedRecovery)
            {
                // The limit is 62,914,560 bytes. A 10 MB file is recovered through Case only when
                // RecoveryPath is still blank, then viewed by that path. A 100 MB file is read
                // through a SysStream instead, and Path keeps FullPath.
                if (fileX.Size < 60 * 1024 * 1024)
                {
                    if (fileX.RecoveryPath.IsNullOrEmptyOrWhiteSpace())
                    {
                        Case.RecoveryFile(fileX);
                    }
                    a.Path = fileX.RecoveryPath;
                }
                else
                {
                    a.Type = FileViewerArgsType.Stream;
                    a.Stream = new DORREVEX.DF.DeviceService.SysStream(fileX);
                }
            }
            a.ModuleToken = this.OwnerModuleToken;

            if (e.NewItem is DORREVEX.DF.Domain.SecretFile)
            {
                var sf = e.NewItem as SecretFile;
                // SecretFile rows also carry their TxtVol text as the highlight, read with the
                // system default encoding.
                a.Encoding = System.Text.Encoding.Default;
                a.HighlightText = sf.TxtVol;
            }
            Messenger.Default.Send<FileViewerMessage>(a);

            if (OwnerMultiView != null)
            {
                OwnerMultiView.SetSyncSelected(e.NewItem);
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var box = e.Source as System.Windows.Controls.CheckBox;
            // Assumes the checkbox sits in a grid cell whose row object is a DFTreeNode.
            var node = (box.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData.Row as DFTreeNode;

            DFTreeNodeLogic.Single.SetChecked(node, box.IsChecked.Value);
            // With Shift held, the clicked box's new state goes to every other selected row,
            // whether checking or unchecking.
            if ((System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightShift)))
            {
                foreach (var item in gridView.SelectedItems)
                {
                    var n = item as DFTreeNode;
                    if (n == node)
                    {
                        continue;
                    }
                    DFTreeNodeLogic.Single.SetChecked(n, box.IsChecked.Value);
                }
            }
            else if ((System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                bool b = box.IsChecked.Value;
                // With Ctrl held, the state spreads to the selection only when checking;
                // unchecking with Ctrl affects just the clicked node.
                if (b)
                {
                    foreach (var n in gridView.SelectedItems)
                    {
                        if (n == node)
                        {
                            continue;
                        }
                        DFTreeNodeLogic.Single.SetChecked(n as DFTreeNode, b);
                    }
                }
            }

            // Both refresh messages go out after all check states are set, so the tree and this
            // grid redraw the final state once.
            SecretDocumentAnalysisRefreshTreeMessage treeMessage = new SecretDocumentAnalysisRefreshTreeMessage();
            SecretDocumentAnalysisRefreshGridViewMessage gridMessage = new SecretDocumentAnalysisRefreshGridViewMessage();
            Messenger.Default.Send<SecretDocumentAnalysisRefreshTreeMessage>(treeMessage);
            Messenger.Default.Send<SecretDocumentAnalysisRefreshGridViewMessage>(gridMessage);

            // Resyncs the toolbar's check display with the rows just changed.
            gridBar.UpdateChecked();
        }

        private void bookmark_click(object sender, RoutedEventArgs e)
        {
            InvokeArgs arg = new InvokeArgs();
            arg["SourceType"] = AddBookMarkSourceType.SecretSearchResultTree;
            // Count covers checked SecretFile nodes in the whole result tree, not just the rows
            // shown here; Data is the current grid selection.
            arg["Count"] = Case.SecretSearchResultTree.GetNodeCount(n => n.Checked == true && (n is SecretFile));

            arg["Data"] = gridView.GetSelectedValue();

            arg["Type"] = BookmarkType.Search;
            AddBookMarkLogic.Single.Execute(Case, this, arg);
        }

        private void report_Click(object sender, RoutedEventArgs e)
        {
            InvokeArgs arg = new InvokeArgs();
            var item = gridView.GetSelectedValue() as SecretFile;
            if (item != null)
            {
                // Data is set only when the selected row is a SecretFile; otherwise the report
                // gets no current item.
                arg["Data"] = item.ProxyFileX;
            }

            // Collects every checked SecretFile from the case's result tree for the export.
            var t = Case.SecretSearchResultTree.GetNodes(n => n.Checked == true && (n is SecretFile), true).Cast<SecretFile>().ToList();
            // Keeps one file per distinct non-blank ZipSourcePath. For example, three checked
            // files, two sharing an archive path and one with none, give one item and a
            // CheckedCount of 3.
            arg["Items"] = t.Where(p=>{return !p.ZipSourcePath.IsNullOrEmptyOrWhiteSpace();})
                .GroupBy(p=>{return p.ZipSourcePath;}).Select(p=>{return p.FirstOrDefault();}).Select(p=>{return p.ProxyFileX;}).ToList();
            arg["Type"] = ResourceOutPutType.FileX;
            arg["CheckedCount"] = t.Count;

            ResourceOutPutLogic.Single.Execute(Case, this, arg);
        }
    }
}
