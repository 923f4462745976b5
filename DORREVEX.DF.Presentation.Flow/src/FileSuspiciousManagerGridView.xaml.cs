/*
 * Shows suspicious-extension file entries in a grid and passes user actions to the rest of the app
 * through the MvvmLight messenger. Setting ItemsSource rebinds the inner grid and clears its
 * search state. Selecting a row sends a FileViewerMessage so a viewer can show the file, either
 * recovering it to disk first or streaming it, depending on its size. Checkbox clicks change check
 * state through DFTreeNodeLogic, then ask the tree and grid to refresh. Export menu items gather
 * the checked nodes of the case's tree and pass them to ResourceOutPutLogic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using CheckBox = System.Windows.Controls.CheckBox;
using MenuItem = System.Windows.Controls.MenuItem;
using Messenger = GalaSoft.MvvmLight.Messaging.Messenger;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileSuspiciousManagerGridView.xaml 的交互逻辑
    /// </summary>
    public partial class FileSuspiciousManagerGridView : UserControl, IViewControl
    {
        #region Fields

        /// <summary>
        /// Case in use. Recovery during selection and both export modes call into it, so it must be
        /// set before those handlers run.
        /// </summary>
        private Case _Case = null;

        /// <summary>
        /// Changes to this property go to OnItemsSourceChanged, which copies the value into the
        /// inner grid.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(FileSuspiciousManagerGridView),
                new UIPropertyMetadata(OnItemsSourceChanged));

        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(FileSuspiciousManagerGridView),
                new UIPropertyMetadata(null));

        #endregion

        #region Properties

        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                // Removing the grid's context menu also removes the export items that lead to
                // output_Click.
                if (value != null && value.IsMFSystem)
                {
                    gridView.GridContextMenu = null;
                }
            }
        }

        public bool IsDistinct { get; set; }

        #endregion

        public object ItemsSourceOwner { get; set; }
        public DORREVEX.XDD.Control.TreeView OwnerTreeView { get; set; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        #region Properties

        public MultiView OwnerMultiView { get; set; }
        public string OwnerModuleToken { get; set; }

        #endregion

        /// <summary>
        /// A null new value is ignored, so clearing ItemsSource leaves the previous rows on screen.
        /// Rebinding the same reference returns early and keeps the current search.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as FileSuspiciousManagerGridView;
            if (view == null) return;
            if (e.NewValue == null) return;
            var source = e.NewValue as IEnumerable;
            if (view.gridView.ItemsSource == source) return;
            view.gridView.ItemsSource = source;
            // After a real swap, the grid leaves search mode and the search box is emptied, so an
            // old filter is not applied to the new rows.
            view.gridView._isSearchSource = false;
            view.gridBar.SearchText = "";
        }

        #region IViewControl


        public void SetSyncSelected(object obj)
        {
            gridView.SelectedItem = obj;
        }

        #endregion
        #region EventHandlers

        private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
        }

        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // A hidden view does not drive the shared file viewer.
            if (e.NewItem == null || IsVisible == false)
            {
                return;
            }

            // Non-null only for FileExtensionModifiedInfo rows. It is used to override the
            // extension sent to the viewer.
            var file = e.NewItem as FileExtensionModifiedInfo;
            FileX f = null;
            if (e.NewItem is FileX)
            {
                f = e.NewItem as FileX;
            }
            else if (e.NewItem is FileExtensionModifiedInfo)
            {
                f = (e.NewItem as FileExtensionModifiedInfo).ProxyFileX;
            }
            else
            {
                f = null;
            }


            // Neither type matched, so an empty path is sent. This tells the viewer for this
            // module to show no file.
            if (f == null)
            {
                var other = new FileViewerMessage() { Path = string.Empty };
                other.ModuleToken = OwnerModuleToken;
                other.Type = FileViewerArgsType.File;
                Messenger.Default.Send(other);
                return;
            }

            var message = new FileViewerMessage();
            message.Type = FileViewerArgsType.File;
            message.Path = f.FullPath;
            message.DisplayPath = f.DisplayPath;
            if (file != null && !file.RealExtensionName.IsNullOrEmptyOrWhiteSpace())
            {
                var ext = file.RealExtensionName;
                // Only the part before the first semicolon is kept, with a dot added: "jpg;jpeg"
                // becomes ".jpg". A value with no semicolon is passed on unchanged and gets no
                // dot.
                if (ext.Contains(";")) ext = "." + ext.Substring(0, ext.IndexOf(';'));
                message.Extension = ext;
            }
            message.ModuleToken = OwnerModuleToken;
            if (f.IsNeedRecovery)
            {
                // The limit is 1048576 × 60 = 62,914,560 bytes. Smaller files are recovered to
                // disk, and recovery runs only while RecoveryPath is empty, so it happens once per
                // file. Larger files go to the viewer as a stream.
                if (f.Size < ((1048576))*60)
                {
                    if (string.IsNullOrWhiteSpace(f.RecoveryPath)) Case.RecoveryFile(f);

                    message.Path = f.RecoveryPath;
                }
                else
                {
                    message.Type = FileViewerArgsType.Stream;
                    message.Stream = new SysStream(f);
                }

            }
            Messenger.Default.Send(message);
            // Other views are synced only after the viewer message has been sent.
            if (OwnerMultiView != null)
                OwnerMultiView.SetSyncSelected(e.NewItem);
        }

        private void gridBar_OnUpwardClick(object sender, EventArgs e)
        {
        }

        private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
        {
        }


        #endregion

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var cb = e.Source as CheckBox;
            // This assumes the checkbox sits in a grid cell whose row is a DFTreeNode. Any other
            // data context throws here.
            var row = (cb.DataContext as EditGridCellData).RowData.Row as DFTreeNode;
            DFTreeNodeLogic.Single.SetChecked(row, cb.IsChecked.Value);
            // With Shift held, the new state, checked or unchecked, is applied to every selected
            // row. With Ctrl held, only checking is applied to them. The clicked row is skipped
            // because it was set above.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                foreach (var item in gridView.SelectedItems)
                {
                    var node = item as DFTreeNode;
                    if (node != row)
                    {
                        DFTreeNodeLogic.Single.SetChecked(node, cb.IsChecked.Value);
                    }
                }
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (cb.IsChecked.Value)
                {
                    foreach (var item in gridView.SelectedItems)
                    {
                        var node = item as DFTreeNode;
                        if (node != row)
                        {
                            DFTreeNodeLogic.Single.SetChecked(node, cb.IsChecked.Value);
                        }
                    }
                }
            }


            // The order is: notify the tree, redraw the grid, then recompute the bar's all-checked
            // indicator from the new states.
            FileSuspiciousRefreshTreeMessage message = new FileSuspiciousRefreshTreeMessage();
            Messenger.Default.Send(message);
            gridView.Refresh();
            gridBar.UpdateChecked();
        }
        /// <summary>
        /// Redraws the grid and the bar's check state so check changes made elsewhere become
        /// visible here.
        /// </summary>
        private void _DoSuspiciouManagerRefreshGridViewMessage(ResourceManagerRefreshGridViewMessage message)
        {       
                this.gridView.Refresh();
                gridBar.UpdateChecked();
        }

        private void bookmark_click(object sender, RoutedEventArgs e)
        {
        }

        #region ResourceOutPut

        /// <summary>
        /// The menu item's Tag chooses the export mode. An item without a Tag does nothing.
        /// </summary>
        private void output_Click(object sender, RoutedEventArgs e)
        {
            var m = sender as MenuItem;
            if (m == null) return;
            if (m.Tag == null) return;
            var args = new InvokeArgs();
            // "Data" carries the focused row's file, separately from the checked items under
            // "Items".
            FileExtensionModifiedInfo info = gridView.GetSelectedValue() as FileExtensionModifiedInfo;
            if (info != null)
            {

                args["Data"] = info.ProxyFileX;
            }
            // CheckedCount counts every checked node. Items below keeps only
            // FileExtensionModifiedInfo nodes, so the two can differ.
            var nodes = Case.FileExtensionModifdTree.GetNodes((n) => n.Checked == true, true).ToList();
            args["CheckedCount"] = nodes.Count;
            args["Type"] = ResourceOutPutType.FileX;
            // "Dataoutput" passes the info objects themselves and changes Type to Path.
            // "Fileoutput" passes their underlying FileX objects and keeps Type FileX. Any other
            // tag still executes, but without Items or ExportType.
            if (m.Tag.ToString() == "Dataoutput")
            {
                args["Items"] =
               nodes.Where((p) => p is FileExtensionModifiedInfo).ToList();
                args["ExportType"] = ResourceExportType.Data;
                args["Type"] = ResourceOutPutType.Path;
            }
            else if (m.Tag.ToString() == "Fileoutput")
            {
                args["Items"] = nodes.Where((p) => p is FileExtensionModifiedInfo).Select((p) => (p as FileExtensionModifiedInfo).ProxyFileX).ToList();
                args["ExportType"] = ResourceExportType.File;
            }
            ResourceOutPutLogic.Single.Execute(Case, this, args);
        }

        #endregion

    }

}
